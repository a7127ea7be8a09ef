/*
 * Maps four enumerations to and from Int16 codes, using each value's position in a fixed array as
 * its code. CbcBuildFileWriter stores codes through ToCode and CbcBuildFileReader turns them back
 * through the To... methods, so files stay readable only while each array keeps its order.
 */
using System;
using BRASATEC.Data.Cbc.Abstractions;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using BRASATEC.Data.VariableCoding.Abstractions;

namespace BRASATEC.Analysis.Build.Cbc.Legacy
{
	/// <summary>
	/// The Int16 codes the build file stores for its enumerations; writer and reader share them.
	/// </summary>
	internal static class CbcBuildFileCodes
	{
		/// <summary>
		/// The array order fixes the stored codes, for example Linear is 1 and LogLinear 3 in
		/// CodingMethods. Reordering or inserting changes what existing files mean; appending at
		/// the end keeps old codes valid.
		/// </summary>
		private static readonly AttributeRankOrder[] RankOrders = { AttributeRankOrder.None, AttributeRankOrder.WorstToBest, AttributeRankOrder.BestToWorst };
		private static readonly AttributeCodingMethod[] CodingMethods = { AttributeCodingMethod.PartWorth, AttributeCodingMethod.Linear, AttributeCodingMethod.UserSpecified, AttributeCodingMethod.LogLinear, AttributeCodingMethod.Excluded, AttributeCodingMethod.Piecewise };
		private static readonly CbcChoiceTaskNoneOption[] NoneOptions = { CbcChoiceTaskNoneOption.NotPresent, CbcChoiceTaskNoneOption.Present, CbcChoiceTaskNoneOption.DualResponse };
		private static readonly VariableCodingMethod[] VariableCodings = { VariableCodingMethod.CategoricalEffects, VariableCodingMethod.CategoricalDummyLastOmitted, VariableCodingMethod.CategoricalDummyFull };

		public static short ToCode(AttributeRankOrder value) => Code(RankOrders, value);
		public static short ToCode(AttributeCodingMethod value) => Code(CodingMethods, value);
		public static short ToCode(CbcChoiceTaskNoneOption value) => Code(NoneOptions, value);
		public static short ToCode(VariableCodingMethod value) => Code(VariableCodings, value);

		public static AttributeRankOrder ToRankOrder(short code) => Value(RankOrders, code);
		public static AttributeCodingMethod ToCodingMethod(short code) => Value(CodingMethods, code);
		public static CbcChoiceTaskNoneOption ToNoneOption(short code) => Value(NoneOptions, code);
		public static VariableCodingMethod ToVariableCoding(short code) => Value(VariableCodings, code);

		private static short Code<T>(T[] values, T value)
		{
			// A value missing from the array gives -1, and the write throws instead of storing a
			// wrong code.
			var index = Array.IndexOf(values, value);
			if (index < 0)
			{
				throw new NotSupportedException($"'{value}' cannot be stored in a build file.");
			}
			return (short)index;
		}

		private static T Value<T>(T[] values, short code)
		{
			// A code outside 0 to Length - 1, such as 6 for coding methods, fails with a message
			// naming the enumeration rather than an index error.
			if (code < 0 || code >= values.Length)
			{
				throw new Exception($"The build file holds an unknown code ({code}) for {typeof(T).Name}.");
			}
			return values[code];
		}
	}
}
