/*
 * Holds five numeric settings as raw text properties, each paired with a typed backer object that
 * carries Value, Default, Min, Max and IsValid. Validation runs through the IDataErrorInfo
 * indexer: for the named property it parses the text, copies a successful parse into the backer,
 * and returns a range message when parsing fails or the backer reports itself invalid. IsModified
 * compares each backer's Value with its Default. ResetSettings writes the defaults into both the
 * backers and the text. CanSave re-checks parsing and validity of all five fields.
 */
using BRASATEC.Desktop.Application.Abstractions;
using BRASATEC.Extensions.Core;

namespace BRASATEC.ZaldeVia.ViewModels
{
    public class CvaHbSettingsViewModel : Prism.Mvvm.BindableBase, System.ComponentModel.IDataErrorInfo
    {
        /// <summary>
        /// Raw text for this setting; text reaches NumberOfBurnIterationsBacker only when the
        /// indexer is asked about this property, and ResetSettings only copies in the other
        /// direction.
        /// </summary>
        private string _numberOfBurnIterations;

        public string NumberOfBurnIterations
        {
            get
            {
                return _numberOfBurnIterations;
            }
            set
            {
                _numberOfBurnIterations = value;
                // The raised name and the indexer's case label are both the literal property name,
                // so renaming the property means updating both strings.
                RaisePropertyChanged("NumberOfBurnIterations");
            }
        }

        private string _numberOfDraws;

        public string NumberOfDraws
        {
            get
            {
                return _numberOfDraws;
            }
            set
            {
                _numberOfDraws = value;
                RaisePropertyChanged("NumberOfDraws");
            }
        }

        private string _priorDegreesOfFreedom;

        public string PriorDegreesOfFreedom
        {
            get
            {
                return _priorDegreesOfFreedom;
            }
            set
            {
                _priorDegreesOfFreedom = value;
                RaisePropertyChanged("PriorDegreesOfFreedom");
            }
        }

        private string _priorVariance;

        public string PriorVariance
        {
            get
            {
                return _priorVariance;
            }
            set
            {
                _priorVariance = value;
                RaisePropertyChanged("PriorVariance");
            }
        }

        private string _randomStartingSeed;

        public string RandomStartingSeed
        {
            get
            {
                return _randomStartingSeed;
            }
            set
            {
                _randomStartingSeed = value;
                RaisePropertyChanged("RandomStartingSeed");
            }
        }

        /// <summary>
        /// Creates the backers only. The five text properties stay null until ResetSettings or a
        /// caller assigns them, and TryParse on null returns false, so CanSave stays false until
        /// then.
        /// </summary>
        public CvaHbSettingsViewModel()
        {
            NumberOfBurnIterationsBacker = new IntegerSetting(10000, 0, 1000000);
            NumberOfDrawsBacker = new IntegerSetting(10000, 1, 100000);
            // PriorVariance is the one setting backed by a DoubleSetting, so it is parsed with
            // double.TryParse and formatted differently in ResetSettings.
            PriorVarianceBacker = new DoubleSetting(1, 0.1, 100);
            PriorDegreesOfFreedomBacker = new IntegerSetting(5, 2, 100000);
            RandomStartingSeedBacker = new IntegerSetting(1, 0, 10000);
        }

        /// <summary>
        /// Each backer setter replaces the whole object and raises a notification. The indexer,
        /// IsModified, ResetSettings and CanSave all dereference whichever backer is current, so a
        /// replacement has to be non-null.
        /// </summary>
        private IntegerSetting _numberOfBurnIterationsBacker;

        public IntegerSetting NumberOfBurnIterationsBacker
        {
            get { return _numberOfBurnIterationsBacker; }
            set { _numberOfBurnIterationsBacker = value; RaisePropertyChanged("NumberOfBurnIterationsBacker"); }
        }

        private IntegerSetting _numberOfDrawsBacker;

        public IntegerSetting NumberOfDrawsBacker
        {
            get { return _numberOfDrawsBacker; }
            set { _numberOfDrawsBacker = value; RaisePropertyChanged("NumberOfDrawsBacker"); }
        }

        private IntegerSetting _priorDegreesOfFreedomBacker;

        public IntegerSetting PriorDegreesOfFreedomBacker
        {
            get { return _priorDegreesOfFreedomBacker; }
            set { _priorDegreesOfFreedomBacker = value; RaisePropertyChanged("PriorDegreesOfFreedomBacker"); }
        }

        private DoubleSetting _priorVarianceBacker;

        public DoubleSetting PriorVarianceBacker
        {
            get { return _priorVarianceBacker; }
            set { _priorVarianceBacker = value; RaisePropertyChanged("PriorVarianceBacker"); }
        }

        private IntegerSetting _randomStartingSeedBacker;

        public IntegerSetting RandomStartingSeedBacker
        {
            get { return _randomStartingSeedBacker; }
            set { _randomStartingSeedBacker = value; RaisePropertyChanged("RandomStartingSeedBacker"); }
        }

        /// <summary>
        /// Gets and validates individual properties.
        /// </summary>
        /// <param name="columnName">The property to get and validate.</param>
        /// <returns>A validation message.</returns>
        public string this[string columnName]
        {
            // Looking up a property both validates it and updates its backer. A string that parses
            // is written to Value before IsValid is read, so the range check sees the new number.
            // Example: NumberOfDraws set to "abc" fails int.TryParse, the backer keeps its old
            // Value, and the lookup returns "Expected value in range {Min} - {Max}." filled from
            // NumberOfDrawsBacker.
            get
            {
                switch (columnName)
                {
                    case "NumberOfBurnIterations":
                        int numberOfBurnIterations;
                        // An empty or non-numeric string leaves the backer's previous Value in
                        // place; the parse flag still forces the error branch below.
                        bool numberOfBurnIterationsIsNumber = int.TryParse(NumberOfBurnIterations, out numberOfBurnIterations);
                        if (numberOfBurnIterationsIsNumber)
                            NumberOfBurnIterationsBacker.Value = numberOfBurnIterations;

                        if (!numberOfBurnIterationsIsNumber ||
                            !NumberOfBurnIterationsBacker.IsValid)
                        {
                            // Error is assigned only in these failure branches, and the
                            // notification lets anything bound to Error refresh.
                            Error = string.Format("Expected value in range {0} - {1}.",
                                NumberOfBurnIterationsBacker.Min,
                                NumberOfBurnIterationsBacker.Max);
                            RaisePropertyChanged("Error");
                            return Error;
                        }
                        break;
                    case "NumberOfDraws":
                        int numberOfDraws;
                        bool numberOfDrawsIsNumber = int.TryParse(NumberOfDraws, out numberOfDraws);
                        if (numberOfDrawsIsNumber)
                            NumberOfDrawsBacker.Value = numberOfDraws;

                        if (!numberOfDrawsIsNumber || !NumberOfDrawsBacker.IsValid)
                        {
                            Error = string.Format("Expected value in range {0} - {1}.",
                                NumberOfDrawsBacker.Min,
                                NumberOfDrawsBacker.Max);
                            RaisePropertyChanged("Error");
                            return Error;
                        }
                        break;
                    case "PriorDegreesOfFreedom":
                        int priorDegreesOfFreedom;
                        bool priorDegreesOfFreedomIsNumber = int.TryParse(PriorDegreesOfFreedom, out priorDegreesOfFreedom);
                        if (priorDegreesOfFreedomIsNumber)
                            PriorDegreesOfFreedomBacker.Value = priorDegreesOfFreedom;

                        if (!priorDegreesOfFreedomIsNumber || !PriorDegreesOfFreedomBacker.IsValid)
                        {
                            Error = string.Format("Expected value in range {0} - {1}.",
                                PriorDegreesOfFreedomBacker.Min,
                                PriorDegreesOfFreedomBacker.Max);
                            RaisePropertyChanged("Error");
                            return Error;
                        }
                        break;
                    case "PriorVariance":
                        double priorVariance;
                        // double.TryParse without a culture argument uses the current culture, so
                        // the accepted decimal separator depends on regional settings.
                        bool priorVarianceIsNumber = double.TryParse(PriorVariance, out priorVariance);
                        if (priorVarianceIsNumber)
                            PriorVarianceBacker.Value = priorVariance;

                        if (!priorVarianceIsNumber || !PriorVarianceBacker.IsValid)
                        {
                            Error = string.Format("Expected value in range {0} - {1}.",
                                PriorVarianceBacker.Min,
                                PriorVarianceBacker.Max);
                            RaisePropertyChanged("Error");
                            return Error;
                        }
                        break;
                    case "RandomStartingSeed":
                        int randomStartingSeed;
                        bool randomStartingSeedIsNumber = int.TryParse(RandomStartingSeed, out randomStartingSeed);
                        if (randomStartingSeedIsNumber)
                            RandomStartingSeedBacker.Value = randomStartingSeed;

                        if (!randomStartingSeedIsNumber || !RandomStartingSeedBacker.IsValid)
                        {
                            Error = string.Format("Expected value in range {0} - {1}.",
                                RandomStartingSeedBacker.Min,
                                RandomStartingSeedBacker.Max);
                            RaisePropertyChanged("Error");
                            return Error;
                        }
                        break;
                }
                // Null tells IDataErrorInfo consumers there is no error; names without a case,
                // such as the backer properties, also end here.
                return null;
            }
        }

        /// <summary>
        /// Message from the most recent failed indexer lookup; only this class can set it.
        /// </summary>
        public string Error
        {
            get;
            private set;
        }

        /// <summary>
        /// Compares backer values, not text, so a field whose latest text failed to parse counts by
        /// its last accepted number. Once a validated edit leaves any backer Value different from
        /// its Default, this returns true.
        /// </summary>
        public bool IsModified()
        {
            return (NumberOfBurnIterationsBacker.Default != NumberOfBurnIterationsBacker.Value)
                || (NumberOfDrawsBacker.Default != NumberOfDrawsBacker.Value)
                || (PriorDegreesOfFreedomBacker.Default != PriorDegreesOfFreedomBacker.Value)
                || (PriorVarianceBacker.Default != PriorVarianceBacker.Value)
                || (RandomStartingSeedBacker.Default != RandomStartingSeedBacker.Value);
        }

        /// <summary>
        /// Each backer is set to its default first and the text is then generated from the backer,
        /// so text and backer agree and a later indexer lookup parses back to the same number.
        /// </summary>
        public void ResetSettings()
        {
            NumberOfBurnIterationsBacker.Value = NumberOfBurnIterationsBacker.Default;
            NumberOfBurnIterations = NumberOfBurnIterationsBacker.Value.ToString();

            NumberOfDrawsBacker.Value = NumberOfDrawsBacker.Default;
            NumberOfDraws = NumberOfDrawsBacker.Value.ToString();

            PriorDegreesOfFreedomBacker.Value = PriorDegreesOfFreedomBacker.Default;
            PriorDegreesOfFreedom = PriorDegreesOfFreedomBacker.Value.ToString();

            PriorVarianceBacker.Value = PriorVarianceBacker.Default;
            // The double goes through the NoScientificNotation extension rather than ToString,
            // unlike the four integer settings.
            PriorVariance = PriorVarianceBacker.Value.NoScientificNotation();

            RandomStartingSeedBacker.Value = RandomStartingSeedBacker.Default;
            RandomStartingSeed = RandomStartingSeedBacker.Value.ToString();
        }

        /// <summary>
        /// The parse check is needed because an empty or unparsable field leaves the backer holding its last
        /// valid value, which would still pass IsValid.
        /// </summary>
        public bool CanSave()
        {
            // The && chain stops at the first failing check, and every TryParse discards its
            // result, so unlike the indexer this method changes no state.
            return int.TryParse(NumberOfBurnIterations, out _) && NumberOfBurnIterationsBacker.IsValid
                && int.TryParse(NumberOfDraws, out _) && NumberOfDrawsBacker.IsValid
                && int.TryParse(PriorDegreesOfFreedom, out _) && PriorDegreesOfFreedomBacker.IsValid
                && double.TryParse(PriorVariance, out _) && PriorVarianceBacker.IsValid
                && int.TryParse(RandomStartingSeed, out _) && RandomStartingSeedBacker.IsValid;
        }
    }
}
