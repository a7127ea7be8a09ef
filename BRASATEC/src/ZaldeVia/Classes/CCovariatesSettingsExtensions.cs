/*
 * Extension helpers that copy prior-matrix descriptions and test whether they match a freshly
 * built instance. CCovariatesSettings uses the AlphaMatrixInfo versions for Clone and IsDefault.
 */
using BRASATEC.Desktop.Data.AlphaMatrixInfo;
using BRASATEC.Desktop.Data.PriorCovarianceMatrixInfo;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BRASATEC.ZaldeVia.Classes
{
	public static class CCovariatesSettingsExtensions
	{
		#region Extentions

		/// <summary>
		/// Copies the variable count and, when a matrix exists, the matrix through its setter.
		/// </summary>
		public static PriorCovarianceMatrixInfo Clone(this PriorCovarianceMatrixInfo matrix)
		{
			PriorCovarianceMatrixInfo retMatrix = new PriorCovarianceMatrixInfo();

			retMatrix.VariableCount = matrix.VariableCount;
			double[,] priorCovarianceMatrix = matrix.GetPriorCovarianceMatrix();
			if (priorCovarianceMatrix != null)
				retMatrix.SetPriorCovarianceMatrix(priorCovarianceMatrix);

			return retMatrix;
		}

		/// <summary>
		/// Default means the same variable count and an element-wise equal Matrix compared with a
		/// new instance.
		/// </summary>
		public static Boolean IsDefault(this PriorCovarianceMatrixInfo matrix)
		{
			PriorCovarianceMatrixInfo info = new PriorCovarianceMatrixInfo();

			return (info.VariableCount == matrix.VariableCount
				&& info.Matrix.SequenceEqual(matrix.Matrix));
		}

		public static AlphaMatrixInfo Clone(this AlphaMatrixInfo matrix)
		{
			AlphaMatrixInfo retMatrix = new AlphaMatrixInfo();
			retMatrix.XmlType = matrix.XmlType;

			// Here from is the new copy and to is the source.
			IAlphaMatrixInfo from = (IAlphaMatrixInfo)retMatrix;
			IAlphaMatrixInfo to = (IAlphaMatrixInfo)matrix;

			if (to.CustomPriorAlphaMeans != null)
				from.CustomPriorAlphaMeans = to.CustomPriorAlphaMeans;
			if (to.CustomPriorAlphaVariances != null)
				from.CustomPriorAlphaVariances = (Double[,])to.CustomPriorAlphaVariances.Clone();

			// Each covariate is rebuilt from its include flag, label, type and category count.
			List<CovariateVariableInfo> covariates = matrix.CovariateInfo.ToList().Select(info => new CovariateVariableInfo(info.Include, info.Label, info.Type, info.CategoryCount)).ToList();
			retMatrix.CovariateInfo = covariates;
			return retMatrix;
		}

		public static Boolean IsDefault(this AlphaMatrixInfo matrix)
		{
			AlphaMatrixInfo def = new AlphaMatrixInfo();

			// Only the type is compared; custom arrays and covariates do not affect the result.
			return (def.XmlType == AlphaMatrixType.Default
				&& def.XmlType == matrix.XmlType);
		}

		#endregion
	}

}
