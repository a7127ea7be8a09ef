using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BRASATEC.Analysis.Mathematics.StatisticalDistributions;
using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using BRASATEC.Data.Conjoint.Design;
using BRASATEC.Data.Cva.Abstractions;
using BRASATEC.Design.Cva.Designer.Abstractions;
using BRASATEC.Extensions.Core;
using BRASATEC.Shared.OperationResult;
using BRASATEC.Shared.Progress.Abstractions;

namespace BRASATEC.Design.Cva.Designer.Legacy
{
	/// <summary>
	/// Generates design versions for a CVA study.
	/// </summary>
	public class CvaLegacyDesigner
	{
		/// <summary>
		/// The version of this designer.  Important if we make significant changes to the algorithm.
		/// </summary>
		public const int DesignerVersion = 2;

		#region Constructors

		/// <summary>
		/// Constructs a new designer with the given attributes and settings.
		/// </summary>
		/// <param name="attributeTable">The attribues of the study.</param>
		/// <param name="settings">The design settings.</param>
		public CvaLegacyDesigner(IAttributeTable attributeTable, CvaLegacyDesignGenerationSettings settings)
		{
			_attributeTable = attributeTable;
			_settings = settings;
			_designEfficiency = new DesignEfficiency(_attributeTable);
			// Built after the settings field is set, because it reads the prohibitions and
			// ThrowOutObvious from them.
			_prohibitionsChecker = new CvaProhibitionsChecker(_settings.Prohibitions, _settings.GroupProhibitions, _settings.ThrowOutObvious, _attributeTable);
			_random = new MTUniformGenerator();
		}

		#endregion // Constructors

		#region IDesignerImplementation

		/// <summary>
		/// Creates a design for the provided attributes and design settings.
		/// </summary>
		public OperationResult<CvaDesignerResult> CreateDesign(IProgress<ProgressUpdate> progress, CancellationToken cancellationToken)
		{
			List<string> messages = new List<string>();
			CvaDesignerResult designerResult = new CvaDesignerResult();

			List<CvaDesignVersion> versions = new List<CvaDesignVersion>();
			try
			{
				var seed = _settings.RandomSeed;
				// A seed of 0 means no fixed seed. The clock gives a seed from 0 to 9999, so such
				// runs cannot be repeated.
				if (seed == 0)
					seed = (int)(DateTime.Now.Ticks % 10000);
				_random.Seed(seed);

				if (_settings.VersionPoolSize < _settings.VersionCount)
					throw new Exception("The number of versions requested is larger than the version pool size.");

				// Validate the number of tasks requested
				int minTaskCount = _attributeTable.Sum(x => x.Count) - _attributeTable.Count + 1;
				if (_settings.TaskCount < minTaskCount)
					throw new Exception(String.Format("For the given attributes, the minimum number of tasks required to create designs is {0}. The specified number is {1}.", minTaskCount, _settings.TaskCount));

				// Validate the pool size requested
				double possibleConcepts;
				if (_settings.TaskType == CvaTaskType.SingleConcept)
				{
					// The number of possible concepts is the number of possible configurations of attribute levels.
					possibleConcepts = _attributeTable.Select(x => x.Count).Product();
				}
				else
				{
					// The number of possible tasks is the sum of the number of tasks for each concept count
					//  For a concept count of 2, the number of tasks is the number of 2-combinations (no repetitions),
					//  or factorial(n) / (factorial(k)*factorial(n-k)) for each choice of which attributes will start with each concept,
					//  or equivalently n! / (k!(n-k)!)
					//  Which we can simplify into n! / (2*(n-2)!) of n(n-1)/2
					possibleConcepts = _attributeTable.Select(x => x.Count * (x.Count - 1)).Product() * 0.5;
				}
				if (possibleConcepts < _settings.TaskPoolSize)
				{
					messages.Add(String.Format("The task pool size was reduced from {0} becase there are only {1} possible combinations.", _settings.TaskPoolSize, possibleConcepts));
					// The settings object is changed in place, so the caller sees the reduced pool
					// size afterwards.
					_settings.TaskPoolSize = Convert.ToInt32(possibleConcepts);
				}

				// Validate the task count
				if (_settings.TaskCount > _settings.TaskPoolSize)
					throw new Exception(string.Format("The number of tasks requested ({0}) is greater than the number of possible combinations ({1}).", _settings.TaskCount, _settings.TaskPoolSize));

				// If there are fewer possible unique versions than requested, lower the version count
				if (_settings.TaskPoolSize / _settings.TaskCount <= _settings.VersionPoolSize)
				{
					// A pool of 10 tasks with 7 per version gives C(10,7) = 120 possible versions.
					double possibleVersions = ComputeBinomialCoefficient(_settings.TaskPoolSize, _settings.TaskCount);
					if (possibleVersions < _settings.VersionPoolSize)
					{
						messages.Add(String.Format("The version pool size was reduced from {0} becase there are only {1} possible versions.", _settings.VersionPoolSize, possibleVersions));
						_settings.VersionPoolSize = Convert.ToInt32(possibleVersions);
					}
				}
				if (_settings.VersionCount > _settings.VersionPoolSize)
					throw new Exception(string.Format("The number of versions requested ({0}) is greater than the number of possible versions ({1}).", _settings.VersionCount, _settings.VersionPoolSize));

				// Generate the requested number (_settings.VersionPoolSize) of designs
				int createdVersionCount = 0;
				// Shared across all versions and never reset, so the limit of 100 failed attempts
				// covers the whole run. A successful attempt leaves by break and is not counted.
				int duplicateVersionCount = 0;
				for (int verIndex = 0; verIndex < _settings.VersionPoolSize; verIndex++)
				{
					string versionLabel = string.Format("Version {0}", (verIndex + 1));
					CvaDesignVersion version = null;
					cancellationToken.ThrowIfCancellationRequested();
					Task.Yield();

					// Generate the desired number of tasks
					IList<ConjointTask> generatedTasks;
					// The only way out other than the limit is a break on a unique design. When
					// the limit ends the loop, version may be null, which the check after the loop
					// handles.
					for (int verAttemptCount = 0; duplicateVersionCount < 100; duplicateVersionCount++, verAttemptCount++)
					{
						try
						{
							if (verAttemptCount > 0)
								messages.Add(string.Format("The design was rejected because an error occurred or it was not unique.  Trying again (#{0})...", verAttemptCount + 1));

							if (_settings.TaskType == CvaTaskType.SingleConcept)
							{
								// A new generator is built on each attempt but draws from the
								// shared _random, so each retry sees a different pool.
								var taskGenerator = new SingleConceptTaskGenerator(_attributeTable, _random, _prohibitionsChecker);
								generatedTasks = taskGenerator.GeneratePool(_settings.TaskPoolSize, versionLabel, progress, cancellationToken, ref messages);
							}
							else
							{
								var taskGenerator = new PairwiseTaskGenerator(_attributeTable, _random, _prohibitionsChecker);
								generatedTasks = taskGenerator.GeneratePool(_settings.TaskPoolSize, versionLabel, progress, cancellationToken, ref messages);
							}

							cancellationToken.ThrowIfCancellationRequested();
							if (generatedTasks.Count < _settings.TaskCount)
							{
								messages.Add(string.Format("Could not generate enough tasks for the design. {0} were created, but {1} are required", generatedTasks.Count, _settings.TaskCount));
								continue;
							}

							// Generate an orthogonal coding of the tasks.
							var pool = _designEfficiency.GetOrthogonalCoding(generatedTasks);
							cancellationToken.ThrowIfCancellationRequested();

							// Reduce the pool
							var reducedPool = _designEfficiency.ReducePool(_settings.TaskCount, ref pool, versionLabel, progress, cancellationToken);

							_designEfficiency.DoSwapsExhaustive(ref pool, reducedPool, _random, versionLabel, progress, cancellationToken);
							cancellationToken.ThrowIfCancellationRequested();

							IList<ConjointTask> decodedTasks = _designEfficiency.DecodeOrthogonal(pool, _settings.TaskType);

							// Improve balance
							_designEfficiency.ImproveLevelBalance(_attributeTable, _prohibitionsChecker, _random, ref decodedTasks, versionLabel, progress, cancellationToken);
							cancellationToken.ThrowIfCancellationRequested();

							if (_settings.TaskType == CvaTaskType.PairwiseComparison)
							{
								// For pairwise tasks, we swap around the attributes so that each attribute gets shown on the left and right equally.
								progress?.Report(double.NaN, "Balancing tasks...", versionLabel);
								// This runs after level balancing so it does not disturb the level
								// counts chosen above.
								_designEfficiency.BalanceLeftRight(_attributeTable, ref decodedTasks);
								cancellationToken.ThrowIfCancellationRequested();
							}

							// Format the output
							version = new CvaDesignVersion();
							version.AddRange(decodedTasks);
							double efficiency = _designEfficiency.ComputeEfficiency(version);
							// A non-positive efficiency is kept on the version; it only adds a
							// message.
							if (efficiency <= 0)
								messages.Add("D-Efficiency could not be computed because the design is deficient.");
							version.Efficiency = efficiency;

							// Uniqueness is checked only against versions already kept in this
							// run.
							if (versions.Any(v => v.IsDesignEquivalent(version)))
							{
								// This design is a duplicate -- try again
							}
							else // This design is unique, so we can keep it and move on
								break;
						}
						catch (OperationCanceledException)
						{
							// Rethrown so that the general catch below does not treat cancellation
							// as an error and retry.
							throw;
						}
						catch (Exception ex)
						{
							messages.Add(ex.Message);
							continue;
						}
					}

					// At the limit, generation stops and the versions made so far go on to
					// selection.
					if (duplicateVersionCount == 100)
					{
						messages.Add(string.Format("The number of duplicate versions found has reached {0}. Stopping...", 100));
						break;
					}

					versions.Add(version);
					createdVersionCount++;
				}
				cancellationToken.ThrowIfCancellationRequested();

				// Select subset of most efficient
				if (createdVersionCount >= _settings.VersionCount)
				{
					if (createdVersionCount != _settings.VersionPoolSize)
						messages.Add(string.Format("The version pool was created with {0} versions (could not find {1} unique versions).", createdVersionCount, _settings.VersionPoolSize));

					// Indices are sorted by efficiency, highest first, with a quadratic exchange
					// sort. Ties have no defined order.
					int[] versionIndices = Enumerable.Range(0, createdVersionCount).ToArray();
					// Sort indices in order of efficiency
					for (int i = 0; i < createdVersionCount - 1; i++)
						for (int j = i + 1; j < createdVersionCount; j++)
							if (versions[versionIndices[j]].Efficiency > versions[versionIndices[i]].Efficiency)
								(versionIndices[j], versionIndices[i]) = (versionIndices[i], versionIndices[j]);

					// Keeps the VersionCount most efficient versions out of the pool.
					versions = versionIndices.Take(_settings.VersionCount).Select(i => versions[i]).ToList();

					// Correct Aggregate level balance
					if (_settings.VersionCount != 1)
						CorrectOneWayAggregateBalance(versions);

					for (int i = 0; i < versions.Count; i++)
					{
						// Versions are numbered from 1 in order of efficiency.
						versions[i].Version = i + 1;
					}
				}
				else
				{
					if (createdVersionCount > 0)
						throw new Exception(string.Format("The designer was only able to generate {0} of the {1} requested versions.  There may be too many prohibitions, or there may not be enough possible or non-trivial tasks.", createdVersionCount, _settings.VersionCount));
					else
						throw new Exception("The designer could not generate any valid versions.  There may be too many prohibitions, or there may not be enough possible or non-trivial tasks.");
				}
			}
			catch (OperationCanceledException)
			{
				// Cancellation returns Canceled with no result. Any other exception returns Error
				// with its message, and the collected messages are not returned.
				return new OperationResult<CvaDesignerResult>(OperationResultStatus.Canceled, null, null);
			}
			catch (Exception ex)
			{
				return new OperationResult<CvaDesignerResult>(OperationResultStatus.Failure, ex.Message, null);
			}

			progress?.Report(double.NaN, "Finished");
			designerResult.Design = versions;
			return new OperationResult<CvaDesignerResult>(OperationResultStatus.Success, null, designerResult);
		}
		#endregion // IDesignerImplementation

		#region Private Members

		private readonly IAttributeTable _attributeTable;
		private readonly CvaLegacyDesignGenerationSettings _settings;
		private readonly DesignEfficiency _designEfficiency;
		private readonly CvaProhibitionsChecker _prohibitionsChecker;
		private readonly MTUniformGenerator _random;

		/// <summary>
		/// C(n, k) in double, built up one factor at a time. Symmetry shortens the loop: C(10,7)
		/// uses k = 3, giving 10/1 * 9/2 * 8/3 = 120. Each partial product is itself a binomial, so
		/// it stays whole.
		/// </summary>
		private double ComputeBinomialCoefficient(int itemCount, int itemsPerSet)
		{
			if (itemsPerSet < 0 || itemsPerSet > itemCount)
				return 0;
			if ((itemsPerSet == 0) || (itemsPerSet == itemCount))
				return 1;
			if (itemsPerSet > itemCount - itemsPerSet)
				itemsPerSet = itemCount - itemsPerSet;

			double c = 1;
			for (int i = 0; i < itemsPerSet; i++)
			{
				c *= (itemCount - i);
				c /= (i + 1);
			}
			return c;
		}

		/// <summary>
		/// Swaps two levels of one attribute within a single version. The goal is that, summed over
		/// all versions, each attribute's level counts differ by at most one. Versions are replaced
		/// in the list passed in.
		/// </summary>
		private void CorrectOneWayAggregateBalance(IList<CvaDesignVersion> versions)
		{
			int totalLevelCount = _attributeTable.Sum(x => x.Count);

			// Lookup of [Attribute No.][Level No.] to [index in combined tables]
			var indexHelper = new Dictionary<(int attNo, int levelNo), int>();

			(int[], double[]) GetAggregateBalance()
			{
				var aggBalanceCounts = new int[totalLevelCount];
				var aggBalanceDiffs = new double[totalLevelCount];

				for (int i = 0; i < versions.Count; i++)
				{
					var countDiff = GetBalance(i);
					for (int j = 0; j < totalLevelCount; j++)
					{
						aggBalanceCounts[j] += countDiff.Item1[j];
						aggBalanceDiffs[j] += countDiff.Item2[j];
					}
				}

				return (aggBalanceCounts, aggBalanceDiffs);
			}
			(int[], double[]) GetBalance(int ver)
			{
				var counts = new int[totalLevelCount];

				// Count number of each attribute shown in the design
				var desVer = versions[ver];
				var taskCount = desVer.TaskCount;
				var conceptCount = desVer[0].ConceptCount;
				for (int t = 0; t < taskCount; t++)
				{
					for (int c = 0; c < conceptCount; c++)
					{
						for (int a = 0; a < _attributeTable.Count; a++)
						{
							// Levels are stored as doubles and are cast back to indexes here.
							counts[indexHelper[(a, (int)desVer[t][c][a])]]++;
						}
					}
				}

				var differences = new double[counts.Length];

				int offset = 0;
				for (int a = 0; a < _attributeTable.Count; a++)
				{
					var levelCount = _attributeTable[a].Count;

					// Find average count
					double att_count = 0.0;
					for (int l = 0; l < levelCount; l++)
					{
						att_count += counts[offset + l];
					}
					att_count /= levelCount;

					// Store balance offsets
					for (int l = 0; l < levelCount; l++)
					{
						// The count minus the attribute's mean count; a negative value means the
						// level is shown less than average.
						differences[offset + l] = counts[offset + l] - att_count;
					}

					offset += levelCount;
				}

				return (counts, differences);
			}

			bool IsBalanced(int[] counts)
			{
				for (int att = 0; att < _attributeTable.Count; att++)
				{
					if (!IsAttBalanced(counts, att))
						return false;
				}
				return true;
			}
			bool IsAttBalanced(int[] counts, int att)
			{
				var levelStart = indexHelper[(att, 0)];
				var levelCount = _attributeTable[att].Count;

				int min_count = Int32.MaxValue;
				int max_count = Int32.MinValue;

				for (int l = 0; l < levelCount; l++)
				{
					min_count = Math.Min(min_count, counts[levelStart + l]);
					max_count = Math.Max(max_count, counts[levelStart + l]);
				}

				// Balanced means the largest and smallest level counts differ by at most one.
				if ((max_count - min_count) > 1)
					return false;
				return true;
			}
			int[] GetValSortedLevels(double[] balance, int att)
			{
				var levelStart = indexHelper[(att, 0)];
				var levelCount = _attributeTable[att].Count;

				var levels = new int[levelCount];
				for (int l = 0; l < levelCount; l++)
					levels[l] = levelStart + l;
				// Sort by value
				for (int l = 0; l < levelCount - 1; l++)
				{
					for (int m = l + 1; m < levelCount; m++)
					{
						// Sorted by the aggregate difference, smallest first.
						if (balance[levels[l]] > balance[levels[m]])
							(levels[l], levels[m]) = (levels[m], levels[l]);
					}
				}

				return levels;
			}

			for (int att = 0, aggIndex = 0; att < _attributeTable.Count; att++)
			{
				for (int level = 0; level < _attributeTable[att].Count; level++, aggIndex++)
				{
					indexHelper[(att, level)] = aggIndex;
				}
			}

			var tmp = GetAggregateBalance();
			var (aggBalanceCounts, aggBalanceDiffs) = (tmp.Item1, tmp.Item2);

			// Check whether we're already done.
			if (!IsBalanced(aggBalanceCounts))
			{
				// No more than 20 passes over all attributes, even if balance is never reached.
				const int MaxSwapIterations = 20;
				for (int i = 0; i < MaxSwapIterations; i++)
				{
					// Do individually per attribute
					for (int att = 0; att < _attributeTable.Count; att++)
					{
						if (!IsAttBalanced(aggBalanceCounts, att))
						{
							var levelCount = _attributeTable[att].Count;

							// Do swaps for each version in turn.
							for (int ver = 0; ver < versions.Count; ver++)
							{
								var verBalance = GetBalance(ver);
								var levelsByBalance = GetValSortedLevels(aggBalanceDiffs, att);

								// Looking for the smallest value of levels that are negative in both agg and variant balance
								int minLevel = Int32.MaxValue;
								for (int l = 0; l < levelCount; l++)
								{
									// Picks the most under-shown level in the aggregate that is
									// also under-shown in this version, so the swap helps both.
									if (aggBalanceDiffs[levelsByBalance[l]] < 0 &&
										verBalance.Item2[levelsByBalance[l]] < 0)
									{
										minLevel = levelsByBalance[l] - indexHelper[(att, 0)];
										break;
									}
								}
								// If we didn't find anything worth pursuing, skip this version.
								if (minLevel == Int32.MaxValue)
									continue;
								// Looking for the greatest absolute value of levels that are positive in both agg and variant balance
								int maxLevel = Int32.MinValue;
								for (int l = levelCount - 1; l >= 0; l--)
								{
									// Picks the most over-shown level that is over-shown both in
									// the aggregate and in this version.
									if (aggBalanceDiffs[levelsByBalance[l]] > 0 &&
										verBalance.Item2[levelsByBalance[l]] > 0)
									{
										maxLevel = levelsByBalance[l] - indexHelper[(att, 0)];
										break;
									}
								}
								// If we didn't find anything worth pursuing, skip this version.
								if (maxLevel == Int32.MinValue)
									continue;

								bool abort = false;

								// Perform the swap
								var newVersion = versions[ver].Clone();
								var taskCount = newVersion.TaskCount;
								var conceptCount = newVersion[0].ConceptCount;
								for (int t = 0; t < taskCount && !abort; t++)
								{
									for (int c = 0; c < conceptCount; c++)
									{
										// Swapping the two levels throughout this version moves
										// counts only within this attribute. The version is
										// dropped if any task becomes prohibited.
										if (newVersion[t][c][att] == minLevel)
											newVersion[t][c][att] = maxLevel;
										else if (newVersion[t][c][att] == maxLevel)
											newVersion[t][c][att] = minLevel;
									}
									if (_prohibitionsChecker.IsProhibited(newVersion[t]))
									{
										abort = true;
									}
								}

								if (!abort)
								{
									// Ensure version is unique
									for (int ver2 = 0; ver2 < versions.Count; ver2++)
									{
										// A swapped version is dropped if it matches any other
										// version, to keep versions unique.
										if (ver2 != ver && newVersion.IsDesignEquivalent(versions[ver2]))
										{
											abort = true;
											break;
										}
									}

									if (!abort)
									{
										versions[ver] = newVersion;
									}
								}
								
								// Check if we're done early...
								(aggBalanceCounts, aggBalanceDiffs) = GetAggregateBalance();
								if (IsAttBalanced(aggBalanceCounts, att))
									break;
							}
						}
					}

					// Check if we can stop the entire process early.
					if (IsBalanced(aggBalanceCounts))
						break;
				}
			}
		}

		#endregion // Private Members
	}
}
