/*
 * Maps the questionnaire module's database server enum one to one onto the AutoUpload
 * DatabaseServerType, for MYSQL and MSSQL only.
 */
using System;
using QuestionnaireModuleEnum = BRASATEC.ZaldeVia.Modules.EDatabaseServerType.Enum;
using BRASATEC.ZaldeVia.Classes.AutoUpload.DataStructures;

namespace BRASATEC.ZaldeVia.Classes.AutoUpload.Extensions
{
    public static class EDatabaseServerTypeExtensions
    {
        public static DatabaseServerType ToDatabaseServerType(this QuestionnaireModuleEnum eType)
        {
            switch (eType)
            {
                case QuestionnaireModuleEnum.MYSQL:
                    return DatabaseServerType.MYSQL;
                case QuestionnaireModuleEnum.MSSQL:
                    return DatabaseServerType.MSSQL;
                // Any other value, including a number cast to the enum, throws
                // InvalidOperationException. The message names both enum types and the value.
                default:
                    throw new InvalidOperationException(string
                        .Format("There is no appropriate conversion from enum type {0} of value {1} to enum type {2}.",
                            "EDatabaseServerType", eType, nameof(DatabaseServerType)));
            }
        }
    }
}
