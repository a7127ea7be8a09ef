/*
 * Converts each choice-task response type to a 1-based integer index and back again. The two
 * switches mirror each other, so a round trip returns the starting value. Any type or index
 * outside those three throws NotImplementedException.
 */
namespace LighthouseStudio.Core.Classes.Extensions
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using BRASATEC.Data.Cbc.Abstractions;

    [ExcludeFromCodeCoverage]
    internal static class CbcChoiceTaskResponseTypeExtensions
    {
        public static int ToLegacyIndex(this CbcChoiceTaskResponseType option) => option switch
        {
            CbcChoiceTaskResponseType.PerTask      => 1,
            CbcChoiceTaskResponseType.PerConcept   => 2,
            CbcChoiceTaskResponseType.BestWorst    => 3,
            _                                      => throw new NotImplementedException()
        };
        /// <summary>
        /// Index 0 is not mapped here and throws like any other unknown index.
        /// </summary>
        public static CbcChoiceTaskResponseType FromLegacyIndex(int index) =>
            index switch
            {
                1 => CbcChoiceTaskResponseType.PerTask,
                2 => CbcChoiceTaskResponseType.PerConcept,
                3 => CbcChoiceTaskResponseType.BestWorst,
                _ => throw new NotImplementedException()
            };
    }
}
