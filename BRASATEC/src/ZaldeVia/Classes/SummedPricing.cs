/*
 * Holds the settings for a summed price tied to a price attribute index: base price, random
 * variation above and below, rounding, currency and number formatting, and an optional price rule
 * in the Unacceptable questions. Numeric settings are script expressions kept as strings and
 * passed through ScriptMethods.STEP, while text settings go through ESTEP. GetQstObject packs them
 * into a "PriceFormat" object, and StudyVerify checks the same numeric and text split. Study files
 * are read through Load(studyFile, lExerciseId), which accepts version 1 by conversion and version
 * 2 directly, while Save always writes version 2.
 */
using System;
using System.Text;
using BRASATEC.ZaldeVia.Models;
using BRASATEC.ZaldeVia.Modules;
using System.Runtime.Serialization;

namespace BRASATEC.ZaldeVia.Classes
{
    [Serializable]
    public class SummedPricing : StorableModel<SummedPricing>
    {
        /// <summary>
        /// Version 1 files are converted on load; Save writes only this version.
        /// </summary>
        private const int CurrentVersion = 2;

        /// <summary>
        /// lPriceAttIdx is 0-based and is written 1-based. Optional keys appear only when used: the
        /// currency keys need a non-empty symbol, thousand_separator needs a non-empty separator,
        /// the two decimal keys need ShowDecimals, and the price rule keys need
        /// UsePriceInUnacceptables. base_price, both variation keys, round_to and add_after_round
        /// are always written.
        /// </summary>
        public ZaldeVia.Interfaces.IQstItem GetQstObject(int lPriceAttIdx, SymbolTables oSymbolTables)
        {
            QstItemFactory oFactory = new QstItemFactory();

            QstObject oItemList = new QstObject();
            oItemList.QstType = "PriceFormat";

            oItemList.AddItem("price_attribute", oFactory.GetNewLong(lPriceAttIdx + 1));

            if (this.CurrencySymbol != "")
            {
                oItemList.AddItem("currency_symbol", oFactory.GetNewString(ScriptMethods.ESTEP(this.CurrencySymbol, oSymbolTables)));

                // Any position other than BEFORE is written as "right".
                if (this.CurrencySymbolPosition == ECurrencySymbolPosition.Enum.BEFORE)
                {
                    oItemList.AddItem("currency_position", oFactory.GetNewString("left"));
                }
                else
                {
                    oItemList.AddItem("currency_position", oFactory.GetNewString("right"));
                }
            }

            // Summed Price must necessarily be defined as a price
            oItemList.AddItem("base_price", oFactory.GetNewString(ScriptMethods.STEP(this.BasePrice, oSymbolTables)));
            if (this.ThousandsSeparator != "")
            {
                oItemList.AddItem("thousand_separator", oFactory.GetNewString(ScriptMethods.ESTEP(this.ThousandsSeparator, oSymbolTables)));
            }
            if (this.ShowDecimals)
            {
                oItemList.AddItem("decimal_separator", oFactory.GetNewString(ScriptMethods.ESTEP(this.DecimalSeparator, oSymbolTables)));
                oItemList.AddItem("number_decimals", oFactory.GetNewString(ScriptMethods.STEP(this.NumDecimals, oSymbolTables)));
            }

            oItemList.AddItem("price_variation_above", oFactory.GetNewString(ScriptMethods.STEP(this.PriceVariationAbove, oSymbolTables)));
            oItemList.AddItem("price_variation_below", oFactory.GetNewString(ScriptMethods.STEP(this.PriceVariationBelow, oSymbolTables)));
            oItemList.AddItem("round_to", oFactory.GetNewString(ScriptMethods.STEP(this.PriceRounding, oSymbolTables)));
            oItemList.AddItem("add_after_round", oFactory.GetNewString(ScriptMethods.STEP(this.AddToRounded, oSymbolTables)));

            if (this.UsePriceInUnacceptables)
            {
                // PriceUnacceptableBegin goes out as a plain number, unlike the other numeric
                // settings, which are expression strings.
                oItemList.AddItem("price_rule_begin", oFactory.GetNewLong(this.PriceUnacceptableBegin));
                oItemList.AddItem("price_rule_text", oFactory.GetNewString(ScriptMethods.ESTEP(this.PriceUnacceptableLabel, oSymbolTables)));
            }

            return oItemList;
        }

        #region Constructors

        /// <summary>
        /// The default 30 above and 30 below sum to 60, which clears the threshold of 50 that
        /// StudyVerify warns about. The default PriceUnacceptableBegin of 2 fails verification if
        /// the rule is switched on and the exercise has only one Unacceptable question.
        /// </summary>
        public SummedPricing()
        {
            this.BasePrice = "0";
            this.PriceVariationAbove = "30";
            this.PriceVariationBelow = "30";
            this.PriceRounding = "1";
            this.AddToRounded = "0";
            this.UsePriceInUnacceptables = false;
            this.PriceUnacceptableBegin = 2;
            this.PriceUnacceptableLabel = "More than";
            this.CurrencySymbol = "$";
            this.CurrencySymbolPosition = ECurrencySymbolPosition.Enum.BEFORE;
            this.ThousandsSeparator = ",";
            this.ShowDecimals = false;
            this.DecimalSeparator = ".";
            this.NumDecimals = "2";
        }

        #endregion

        #region Load

        /// <summary>
        /// Reads the version line and picks a reader. Version 1 needs conversion, so ShouldConvert
        /// is asked first, and a refusal throws StudyConversionCancelException before any field is
        /// read. Version 2 is read directly, and any other value throws with the stream's current
        /// line. Only the version 1 reader receives lExerciseId.
        /// </summary>
        public void Load(StudyFile studyFile, int lExerciseId)
        {
            int fileVersion = studyFile.Stream.ReadLineInt32();
            Action<StudyFile> loader = null;
            Action<StudyFile, int> loaderV1 = null;
            bool canConvert = true;

            if (fileVersion == 1)
            {
                loaderV1 = ReadStudyFileVersion1;
            }
            else if (fileVersion == CurrentVersion)
            {
                loader = ReadStudyFileCurrentVersion;
                canConvert = false;
            }
            else
            {
                throw new Exception(string.Format("Invalid study file version on line {0}.", studyFile.Stream.Line));
            }

            if (canConvert && !studyFile.ShouldConvert())
            {
                throw new StudyConversionCancelException("The study load has been canceled.");
            }
            if (canConvert)
            {
                loaderV1(studyFile, lExerciseId);
            }
            else
            {
                loader(studyFile);
            }
        }

        /// <summary>
        /// The one-argument base overload cannot supply the exercise id the version 1 reader needs,
        /// so callers must use Load(studyFile, lExerciseId).
        /// </summary>
        public override void Load(StudyFile studyFile)
        {
            throw new NotSupportedException();
        }

        #endregion

        #region Save

        /// <summary>
        /// The write order is exactly the read order of ReadStudyFileCurrentVersion. Booleans go
        /// out through WriteLine and the currency position as its int value, so changing the layout
        /// on one side only breaks reading.
        /// </summary>
        public override void Save(StudyFile studyFile)
        {
            studyFile.Stream.WriteLine(CurrentVersion);
            studyFile.Stream.WriteTextBlock(this.BasePrice);
            studyFile.Stream.WriteTextBlock(this.PriceVariationAbove);
            studyFile.Stream.WriteTextBlock(this.PriceVariationBelow);
            studyFile.Stream.WriteTextBlock(this.PriceRounding);
            studyFile.Stream.WriteTextBlock(this.AddToRounded);
            studyFile.Stream.WriteLine(UsePriceInUnacceptables);
            studyFile.Stream.WriteLine(PriceUnacceptableBegin);
            studyFile.Stream.WriteTextBlock(PriceUnacceptableLabel);
            studyFile.Stream.WriteTextBlock(CurrencySymbol);
            studyFile.Stream.WriteLine((int)CurrencySymbolPosition);
            studyFile.Stream.WriteTextBlock(ThousandsSeparator);
            studyFile.Stream.WriteLine(ShowDecimals);
            studyFile.Stream.WriteTextBlock(DecimalSeparator);
            studyFile.Stream.WriteTextBlock(NumDecimals);

        }

        /// <summary>
        /// These keys must match those read by the SummedPricing(SerializationInfo,
        /// StreamingContext) constructor. The currency position is stored as its enum value, not
        /// cast to int.
        /// </summary>
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("BasePrice", BasePrice);
            info.AddValue("PriceVariationAbove", PriceVariationAbove);
            info.AddValue("PriceVariationBelow", PriceVariationBelow);
            info.AddValue("PriceRounding", PriceRounding);
            info.AddValue("AddToRounded", AddToRounded);
            info.AddValue("UsePriceInUnacceptables", this.UsePriceInUnacceptables);
            info.AddValue("PriceUnacceptableBegin", this.PriceUnacceptableBegin);
            info.AddValue("PriceUnacceptableLabel", this.PriceUnacceptableLabel);
            info.AddValue("CurrencySymbol", CurrencySymbol);
            info.AddValue("CurrencySymbolPosition", CurrencySymbolPosition);
            info.AddValue("ThousandsSeparator", ThousandsSeparator);
            info.AddValue("ShowDecimals", ShowDecimals);
            info.AddValue("DecimalSeparator", DecimalSeparator);
            info.AddValue("NumDecimals", NumDecimals);
        }

        #endregion

        #region ReadStudyFile

        /// <summary>
        /// Uses the same field order as Save, after Load has already consumed the version line.
        /// </summary>
        void ReadStudyFileCurrentVersion(StudyFile oStudyFile)
        {
            this.BasePrice = oStudyFile.Stream.ReadTextBlock();

            this.PriceVariationAbove = oStudyFile.Stream.ReadTextBlock();
            this.PriceVariationBelow = oStudyFile.Stream.ReadTextBlock();
            this.PriceRounding = oStudyFile.Stream.ReadTextBlock();
            this.AddToRounded = oStudyFile.Stream.ReadTextBlock();

            this.UsePriceInUnacceptables = oStudyFile.Stream.ReadLineBoolean();
            this.PriceUnacceptableBegin = oStudyFile.Stream.ReadLineInt32();
            this.PriceUnacceptableLabel = oStudyFile.Stream.ReadTextBlock();

            this.CurrencySymbol = oStudyFile.Stream.ReadTextBlock();
            this.CurrencySymbolPosition = (ECurrencySymbolPosition.Enum)oStudyFile.Stream.ReadLineInt32();
            this.ThousandsSeparator = oStudyFile.Stream.ReadTextBlock();
            this.ShowDecimals = oStudyFile.Stream.ReadLineBoolean();
            this.DecimalSeparator = oStudyFile.Stream.ReadTextBlock();
            this.NumDecimals = oStudyFile.Stream.ReadTextBlock();
        }

        /// <summary>
        /// The version 1 layout has one extra leading integer before the fields it shares with
        /// version 2. That value is parked in the study file's conversion cache, and the remaining
        /// reads are identical to ReadStudyFileCurrentVersion.
        /// </summary>
        void ReadStudyFileVersion1(StudyFile oStudyFile, int lExerciseId)
        {
            // Summed price did not exist in v1... there was a "next best attribute" field for pricing (downgraded to display-only)
            int lDowngradedSummedPriceAttIdx = oStudyFile.Stream.ReadLineInt32();

            // Add the cache object for ACBCAttributeListManager to handle.
            if (!oStudyFile.GetConversionCacheExists(33.ToString()))
            {
                // The key is added only when absent, so loading several exercises does not add it
                // twice.
                oStudyFile.AddConversionCacheItem(33.ToString(), null);
            }
            // Appending lExerciseId to the StudyConversionStrings key gives each exercise's saved
            // index its own cache entry.
            oStudyFile.AddConversionCacheItem(StudyConversionStrings.CCKeyConvertAcbcSummedPriceAtt + lExerciseId, lDowngradedSummedPriceAttIdx);

            this.BasePrice = oStudyFile.Stream.ReadTextBlock();

            this.PriceVariationAbove = oStudyFile.Stream.ReadTextBlock();
            this.PriceVariationBelow = oStudyFile.Stream.ReadTextBlock();
            this.PriceRounding = oStudyFile.Stream.ReadTextBlock();
            this.AddToRounded = oStudyFile.Stream.ReadTextBlock();

            this.UsePriceInUnacceptables = oStudyFile.Stream.ReadLineBoolean();
            this.PriceUnacceptableBegin = oStudyFile.Stream.ReadLineInt32();
            this.PriceUnacceptableLabel = oStudyFile.Stream.ReadTextBlock();

            this.CurrencySymbol = oStudyFile.Stream.ReadTextBlock();
            this.CurrencySymbolPosition = (ECurrencySymbolPosition.Enum)oStudyFile.Stream.ReadLineInt32();
            this.ThousandsSeparator = oStudyFile.Stream.ReadTextBlock();
            this.ShowDecimals = oStudyFile.Stream.ReadLineBoolean();
            this.DecimalSeparator = oStudyFile.Stream.ReadTextBlock();
            this.NumDecimals = oStudyFile.Stream.ReadTextBlock();
        }
        #endregion

        /// <summary>
        /// Adds results to oResults instead of throwing, using level 2 for errors and level 1 for
        /// the low-variation warning. strPrefix is extended with "Pricing - ", and each message
        /// then names its field.
        /// </summary>
        public void StudyVerify(AcbcExercise oExercise, SymbolTables oSymbolTables, VerifyResultCollection oResults, string strPrefix)
        {
            strPrefix += "Pricing - ";

            ScriptMethods.VerifyNumericExpression(BasePrice, oSymbolTables, oResults, strPrefix + "Base Price - ");
            ScriptMethods.VerifyNumericExpression(PriceVariationAbove, oSymbolTables, oResults, strPrefix + "% Above Summed Price - ");
            ScriptMethods.VerifyNumericExpression(PriceVariationBelow, oSymbolTables, oResults, strPrefix + "% Below Summed Price - ");

            double lPriceVariationAbove, lPriceVariationBelow;
            // Runs only when both percentages are plain numbers, so expression values skip it. For
            // example, 20 above and 25 below sum to 45, which is under 50, so the warning is
            // added; the defaults of 30 and 30 give 60 and pass.
            if (NumericHelpers.IsDouble(PriceVariationAbove, out lPriceVariationAbove, false)
                && NumericHelpers.IsDouble(PriceVariationBelow, out lPriceVariationBelow, false)
                && (lPriceVariationAbove + lPriceVariationBelow) < 50.0)
            {
                VerifyResult oRes = new VerifyResult();
                oRes.ErrorLevel = 1;
                oRes.ErrorMessage = strPrefix + "% Above/Below Summed Price - " + "You have chosen a relatively low amount of random variation to apply to summed price (% Above + % Below < " + 50d + ").  Your estimates for price may have low precision, depending on the size of the \"base price\" relative to your \"level-based prices.\"  Please refer to the Help Documentation for Summed Pricing for more information.  You may also refer to the article entitled: \"Three Ways to Treat Overall Price in Conjoint Analysis\" (available in the Technical Papers Library at www.vendor.example) for guidance regarding an appropriate degree of random price variation for your study.";
                oResults.Add(oRes);
            }

            ScriptMethods.VerifyNumericExpression(PriceRounding, oSymbolTables, oResults, strPrefix + "Round to Nearest - ");
            ScriptMethods.VerifyNumericExpression(AddToRounded, oSymbolTables, oResults, strPrefix + "Add to Rounded Price - ");

            if (UsePriceInUnacceptables)
            {
                NumericValidator oValidator;

                // With no Unacceptable questions, switching the rule on is itself an error, and
                // the range check is skipped.
                if (oExercise.DesignParams.NumUnacceptables == 0)
                {
                    VerifyResult oRes = new VerifyResult();
                    oRes.ErrorLevel = 2;
                    oRes.ErrorMessage = strPrefix + "Price in Unacceptables - " + "Using Price in Unacceptables is not permitted when no Unacceptable questions exist.";
                    oResults.Add(oRes);
                }
                else
                {
                    // The begin number must be a whole, non-negative value between 1 and
                    // NumUnacceptables. With 3 Unacceptable questions, a begin of 4 adds a level 2
                    // error.
                    oValidator = new NumericValidator();
                    oValidator.AllowDecimal = false;
                    oValidator.AllowEmpty = false;
                    oValidator.AllowNegative = false;
                    oValidator.Text = PriceUnacceptableBegin.ToString();
                    if (!oValidator.VerifyBetween(1, oExercise.DesignParams.NumUnacceptables))
                    {
                        VerifyResult oRes = new VerifyResult();
                        oRes.ErrorLevel = 2;
                        oRes.ErrorMessage = strPrefix + "Price in Unacceptables - " + string.Format("The beginning Unacceptable question number must be between one and the number of Unacceptable questions ({0}).", oExercise.DesignParams.NumUnacceptables);
                        oResults.Add(oRes);
                    }
                }

                // The label is checked whenever the rule is on, even when the count check above
                // has already failed.
                ScriptMethods.VerifyScriptInText(PriceUnacceptableLabel, oSymbolTables, oResults, strPrefix + "Label for Price in Unacceptables - ");
            }

            ScriptMethods.VerifyScriptInText(CurrencySymbol, oSymbolTables, oResults, strPrefix + "Currency Symbol - ");
            ScriptMethods.VerifyScriptInText(ThousandsSeparator, oSymbolTables, oResults, strPrefix + "Thousands Separator - ");
            // The decimal settings are checked only when GetQstObject will also write them.
            if (ShowDecimals)
            {
                ScriptMethods.VerifyScriptInText(DecimalSeparator, oSymbolTables, oResults, strPrefix + "Decimal Separator - ");
                ScriptMethods.VerifyNumericExpression(NumDecimals, oSymbolTables, oResults, strPrefix + "Number of Decimals - ");
            }

            double lBase;
            // The zero-price scan runs only when BasePrice parses as the number 0, so a non-zero
            // or expression base price skips it. double.TryParse here uses the current culture.
            if (double.TryParse(BasePrice, out lBase) && lBase == 0)
            {
                // Basic check for zero pricing
                bool bFoundNonZero = false;

                foreach (var oAttribute in oExercise.AttributeListManager.Attributes)
                {
                    if (oAttribute.AttributeType == EAttributeType.Enum.ACBC)
                    {
                        double lLevelPriceDbl;

                        AcbcAttribute oAcbcAttribute = (AcbcAttribute)oAttribute;

                        foreach (string strLevelPrice in oAcbcAttribute.LevelPrices)
                        {
                            bool bIsParsed = double.TryParse(strLevelPrice, out lLevelPriceDbl);

                            // A level price counts as non-zero if it parses to something other
                            // than 0, or if it does not parse but has visible text such as an
                            // expression; blank or whitespace prices count as zero. So a base of
                            // "0" with level prices "0" and "" yields the error, while one level
                            // price of "12" clears it.
                            if (bIsParsed && lLevelPriceDbl != 0.0 || !bIsParsed && !string.IsNullOrWhiteSpace(strLevelPrice))
                            {
                                bFoundNonZero = true;
                                break;
                            }
                        }
                    }
                    // Only ACBC-type attributes are read. The inner break leaves only the level
                    // loop, so this check stops the attribute loop once a non-zero price is found.
                    if (bFoundNonZero)
                    {
                        break;
                    }
                }

                if (!bFoundNonZero)
                {
                    oResults.Add(new VerifyResult
                    {
                        ErrorLevel = 2,
                        ErrorMessage = strPrefix + "The base price and component prices cannot all be zero."
                    });
                }
            }
        }

        /// <summary>
        /// Numeric settings are strings so they can hold script expressions; each is resolved by
        /// ScriptMethods.STEP when the question object is built.
        /// </summary>
        public string AddToRounded { get; set; }
        public string BasePrice { get; set; }
        public string PriceVariationAbove { get; set; }
        public string PriceVariationBelow { get; set; }
        public string PriceRounding { get; set; }
        public string CurrencySymbol { get; set; }
        public ECurrencySymbolPosition.Enum CurrencySymbolPosition { get; set; }
        /// <summary>
        /// StudyVerify checks this lies between 1 and the exercise's Unacceptable question count,
        /// and GetQstObject sends it as price_rule_begin.
        /// </summary>
        public int PriceUnacceptableBegin { get; set; }
        public string PriceUnacceptableLabel { get; set; }
        public string ThousandsSeparator { get; set; }
        public bool ShowDecimals { get; set; }
        public string DecimalSeparator { get; set; }
        public string NumDecimals { get; set; }
        public bool UsePriceInUnacceptables { get; set; }

        /// <summary>
        /// Copies every property, and all of them are strings, bools, an int or an enum, so the
        /// clone shares no mutable state with this instance.
        /// </summary>
        public override SummedPricing Clone()
        {
            return new SummedPricing()
            {
                BasePrice = this.BasePrice,
                PriceVariationAbove = this.PriceVariationAbove,
                PriceVariationBelow = this.PriceVariationBelow,
                PriceRounding = this.PriceRounding,
                AddToRounded = this.AddToRounded,
                CurrencySymbol = this.CurrencySymbol,
                CurrencySymbolPosition = this.CurrencySymbolPosition,
                ThousandsSeparator = this.ThousandsSeparator,
                ShowDecimals = this.ShowDecimals,
                DecimalSeparator = this.DecimalSeparator,
                NumDecimals = this.NumDecimals,
                UsePriceInUnacceptables = this.UsePriceInUnacceptables,
                PriceUnacceptableBegin = this.PriceUnacceptableBegin,
                PriceUnacceptableLabel = this.PriceUnacceptableLabel
            };
        }

        #region ISerializable Members

        /// <summary>
        /// Reads the same keys GetObjectData writes; the enum is fetched with GetValue and its
        /// type, matching how it was stored.
        /// </summary>
        public SummedPricing(SerializationInfo info, StreamingContext context)
        {
            this.BasePrice = info.GetString("BasePrice");
            this.PriceVariationAbove = info.GetString("PriceVariationAbove");
            this.PriceVariationBelow = info.GetString("PriceVariationBelow");
            this.PriceRounding = info.GetString("PriceRounding");
            this.AddToRounded = info.GetString("AddToRounded");
            this.UsePriceInUnacceptables = info.GetBoolean("UsePriceInUnacceptables");
            this.PriceUnacceptableBegin = info.GetInt32("PriceUnacceptableBegin");
            this.PriceUnacceptableLabel = info.GetString("PriceUnacceptableLabel");
            this.CurrencySymbol = info.GetString("CurrencySymbol");
            this.CurrencySymbolPosition = (ECurrencySymbolPosition.Enum)info.GetValue("CurrencySymbolPosition", typeof(ECurrencySymbolPosition.Enum));
            this.ThousandsSeparator = info.GetString("ThousandsSeparator");
            this.ShowDecimals = info.GetBoolean("ShowDecimals");
            this.DecimalSeparator = info.GetString("DecimalSeparator");
            this.NumDecimals = info.GetString("NumDecimals");

        }

        #endregion
    }
}
