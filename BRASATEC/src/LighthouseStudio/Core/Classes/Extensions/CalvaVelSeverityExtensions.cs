/*
 * Maps each CalvaVel result status onto the desktop error-query result type, so status values can
 * be reported through the error-query result types.
 */
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Shared.CalvaVel.Abstractions;
using System;

namespace BRASATEC.LighthouseStudio.Core.Classes.Extensions
{
    public static class CalvaVelSeverityExtensions
    {
        public static ErrorQueryResultType ToErrorQueryResultType(this CalvaVelResultStatus severity)
        {
            switch (severity)
            {
                case CalvaVelResultStatus.Success:
                    return ErrorQueryResultType.OK;
                case CalvaVelResultStatus.Warning:
                    return ErrorQueryResultType.Warning;
                case CalvaVelResultStatus.Failed:
                    return ErrorQueryResultType.Error;
                // Exception shares the Error value with Failed, so the converted result cannot
                // tell the two apart.
                case CalvaVelResultStatus.Exception:
                    return ErrorQueryResultType.Error;
                // Any value outside the four handled statuses, such as an undefined integer cast
                // to the enum, throws rather than falling back to a default.
                default:
                    throw new ArgumentOutOfRangeException(nameof(severity), severity, null);
            }
        }
    }
}
