/*
 * Supplies latent-class estimation with respondents read from a CBC build file and with settings
 * taken from another settings object. The constructor opens the file, fills the attribute model,
 * None option and variable coding from its project data, and keeps the given settings. Each
 * settings property reads through to that object at call time. GetRespondent reads one respondent
 * at a time from the file left open by the constructor.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using BRASATEC.Data;
using BRASATEC.Data.CBC;
using BRASATEC.Data.Conjoint;

namespace BRASATEC.Analysis.CBC
{
	internal class LatentClassBuildFileDataProvider : ILatentClassDataProvider, ILatentClassSettings
	{
		private CBCBuildFileReader _datafile;
		private readonly IAttributeModel _model;
		private ILatentClassSettings _settings;

		public LatentClassBuildFileDataProvider(string strBuildFile, ILatentClassSettings settings)
		{
			_datafile = CBCBuildFileReader.Open(strBuildFile);

			_model = new AttributeModel();

			var respFilters = new List<RespondentFilter>();
			ChoiceTaskNoneOption noneOption = ChoiceTaskNoneOption.None;
			bool bManualDesign = true;
			VariableCodingMethod respCoding = VariableCodingMethod.Effects;
			// _model is passed by ref, so the reader may replace the instance created above; the
			// filters and manual-design flag it fills are not kept.
			_datafile.ReadProjectData
			(
				ref _model,
				ref respFilters,
				ref noneOption,
				ref bManualDesign,
				ref respCoding
			);
			VariableCoding = respCoding;
			NoneOption = noneOption;

			_settings = settings;
		}

		public int MaxDegreeOfParallelism => _settings.MaxDegreeOfParallelism;
		public int[] SolutionGroupSizes => _settings.SolutionGroupSizes;
		public int ReplicationCount => _settings.ReplicationCount;
		public int MaxIterations => _settings.MaxIterations;
		public double ConvergenceLimit => _settings.ConvergenceLimit;
		public IEnumerable<Constraint> Constraints => _settings.Constraints;
		public bool UseScaleConstraints => _settings.UseScaleConstraints;
		public int RandomSeed => _settings.RandomSeed;

		public IAttributeModel AttributeModel => _model;
		public ChoiceTaskNoneOption NoneOption { get; private set; }
		public VariableCodingMethod VariableCoding { get; private set; }
		public int RespondentCount => _datafile.NumRespondents;

		/// <summary>
		/// Pairs the i-th X matrix with the i-th Y vector to build task i. Any exception is written
		/// to Trace and null is returned, so callers must handle a null respondent.
		/// </summary>
		public BuildRespondent GetRespondent(int idx)
		{
			try
			{
				double respWgt = 0.0;
				double[] adDemogs = null;
				var lstX = new List<double[,]>();
				var lstY = new List<double[]>();
				_datafile.GetRespondent(idx, ref respWgt, ref adDemogs, ref lstX, ref lstY);
				var r = new BuildRespondent
				{
					ID = _datafile.GetRespondentID(idx),
					Weight = respWgt,
					Demographics = adDemogs,
					Tasks = new BuildRespondent.Task[lstX.Count]
				};

				// go through and assign the x and y information
				for (int iTask = 0; iTask < r.Tasks.Length; iTask++)
				{
					r.Tasks[iTask] = new BuildRespondent.Task
					{
						X = lstX[iTask],
						Y = lstY[iTask]
					};
				}

				return r;
			}
			catch (Exception ex)
			{
				Trace.WriteLine(ex.Message);
			}
			return null;
		}
	}
}
