/*
 * Holds alpha matrix settings in a shape XmlSerializer can read and write: a type value, prior
 * means, a square prior-variance matrix and a covariate list, each exposed through an Xml-prefixed
 * property. The means and variances getters return empty arrays instead of null. The variances
 * property converts between the rectangular array kept internally and a jagged array, because
 * XmlSerializer does not handle double[,].
 */
using BRASATEC.Extensions.Core;
using System.Xml.Serialization;
using System.Collections.Generic;

namespace BRASATEC.LighthouseStudio.BinaryFormatter
{
	[XmlType(TypeName = "AlphaMatrixInfo")]
	public class AlphaMatrixInfoBinaryFormatter
	{
		[XmlElement("Type")]
		public AlphaMatrixTypeBinaryFormatter XmlType { get; set; }

		private double[] _priorMeans;
		[XmlArray("PriorMeans")]
		public double[] XmlPriorMeans
		{
			get
			{
				return _priorMeans == null ? new double[0] : _priorMeans;
			}
			set
			{
				_priorMeans = value;
			}
		}

		private double[,] _priorVariances;
		[XmlArray("PriorVariances")]
		public double[][] XmlPriorVariances
		{
			get
			{
				if (_priorVariances == null)
					return new double[0][];

				// Only the row count is read and used for both dimensions, so a 2x3 matrix would
				// throw here.
				var side = _priorVariances.RowCount();
				var copy = new double[side][];
				for (var ii = 0; ii < side; ii++)
				{
					copy[ii] = new double[side];
					for (var jj = 0; jj < side; jj++)
					{
						copy[ii][jj] = _priorVariances[ii, jj];
					}
				}

				return copy;
			}
			set
			{
				if (value == null)
				{
					_priorVariances = null;
					return;
				}

				// A jagged value [[1,2],[3,4]] becomes a 2x2 matrix; entries beyond value.Length
				// in a longer row are dropped.
				var side = value.Length;
				_priorVariances = new double[side, side];
				for (var ii = 0; ii < side; ii++)
				{
					for (var jj = 0; jj < side; jj++)
					{
						_priorVariances[ii, jj] = value[ii][jj];
					}
				}
			}
		}

		private List<CovariateVariableInfoBinaryFormatter> _covariates = new List<CovariateVariableInfoBinaryFormatter>();
		[XmlArray("Covariates")]
		public CovariateVariableInfoBinaryFormatter[] XmlCovariates
		{
			get
			{
				return _covariates.ToArray();
			}
			set
			{
				_covariates = new List<CovariateVariableInfoBinaryFormatter>(value);
			}
		}
	}
}
