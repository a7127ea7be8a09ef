/*
 * Holds the summed-price settings of an ACBC exercise and uses them in four ways: it builds a
 * "PriceFormat" questionnaire item from them, checks them for errors and warnings, clones them,
 * and saves or loads them in a versioned text stream. Most settings are strings holding numeric
 * expressions or script text. GetQstObject converts each one through ScriptMethods, using the
 * script manager's authoring symbol table and configuration. StudyVerify adds its findings to an
 * ErrorQueryResultList. Load must read the fields in exactly the order Save writes them.
 */
using BRASATEC.Extensions.Core;
namespace BRASATEC.ZaldeVia.Classes
{
    using System;
    using System.Collections.Generic;
    using BRASATEC.Desktop.Application.Abstractions;
    using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
    using BRASATEC.Desktop.Data.Lighthouse.QstItem.Abstractions;
    using BRASATEC.Desktop.Data.Lighthouse.QstItem.Core;
    using BRASATEC.Desktop.Data.Lighthouse.Scripting;
    using BRASATEC.Extensions.Core;
    using BRASATEC.ZaldeVia.Extensions;
    using BRASATEC.ZaldeVia.Interfaces;
    using BRASATEC.ZaldeVia.Modules;

    using IPersistProjectData = BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions.IPersistProjectData;

    /// <summary>
    /// Numeric settings are kept as strings so StudyVerify can check them as numeric expressions
    /// and GetQstObject can pass them through ScriptToEmbeddedPerl.
    /// </summary>
    public class AcbcSummedPricing : ICloneable<AcbcSummedPricing>, IPersistProjectData
    {
        /// <summary>
        /// The defaults give 30% variation above and 30% below. Their sum of 60 clears the 50
        /// threshold at which StudyVerify warns. Price in unacceptables starts off and, when turned
        /// on, begins at question 2.
        /// </summary>
        public AcbcSummedPricing()
        {
            BasePrice = "0";
            PriceVariationAbove = "30";
            PriceVariationBelow = "30";
            PriceRounding = "1";
            AddToRounded = "0";
            UsePriceInUnacceptables = false;
            PriceUnacceptableBegin = 2;
            PriceUnacceptableLabel = "More than";
            CurrencySymbol = "$";
            CurrencySymbolPosition = AcbcCurrencySymbolPosition.Before;
            ThousandsSeparator = ",";
            ShowDecimals = false;
            DecimalSeparator = ".";
            NumDecimals = "2";
        }

        /// <summary>
        /// Emitted as "add_after_round" and verified as a numeric expression.
        /// </summary>
        public string AddToRounded { get; set; }

        public string BasePrice { get; set; }

        /// <summary>
        /// Percent variation, paired with PriceVariationBelow. StudyVerify warns when the two parse
        /// as numbers and sum to less than 50.
        /// </summary>
        public string PriceVariationAbove { get; set; }

        public string PriceVariationBelow { get; set; }

        public string PriceRounding { get; set; }

        public string CurrencySymbol { get; set; }

        public AcbcCurrencySymbolPosition CurrencySymbolPosition { get; set; }

        /// <summary>
        /// Checked only when UsePriceInUnacceptables is true. It must then pass IsBetween(1,
        /// NumUnacceptables).
        /// </summary>
        public int PriceUnacceptableBegin { get; set; }

        public string PriceUnacceptableLabel { get; set; }

        public string ThousandsSeparator { get; set; }

        /// <summary>
        /// Gates both DecimalSeparator and NumDecimals, in the questionnaire item and in
        /// verification.
        /// </summary>
        public bool ShowDecimals { get; set; }

        public string DecimalSeparator { get; set; }

        public string NumDecimals { get; set; }

        public bool UsePriceInUnacceptables { get; set; }

        //-------------------------------------------------------------------------------------
        // BRASATEC Web price format
        public IQstItem GetQstObject(int lPriceAttIdx, ICalvaVelManager scriptManager)
        {
            // The attribute index is converted to one-based: an lPriceAttIdx of 0 is written as 1.
            QstItemDictionary pfQst = new QstItemDictionary("PriceFormat")
                {
                    { "price_attribute", new QstInteger(lPriceAttIdx + 1) }
                };

            // An empty symbol omits both currency_symbol and currency_position from the item.
            if (CurrencySymbol != "")
            {
                // Text settings such as the symbol, the separators and the label go through
                // EmbeddedScriptToEmbeddedPerl. Numeric settings go through ScriptToEmbeddedPerl.
                pfQst.Add("currency_symbol", new QstString(ScriptMethods.EmbeddedScriptToEmbeddedPerl(CurrencySymbol, scriptManager.AuthoringSymbolTable, scriptManager.AuthoringConfiguration)));
                // Any position other than Before is written as "right".
                if (CurrencySymbolPosition == AcbcCurrencySymbolPosition.Before)
                {
                    pfQst.Add("currency_position", new QstString("left"));
                }
                else
                {
                    pfQst.Add("currency_position", new QstString("right"));
                }
            }

            pfQst.Add("base_price", new QstString(ScriptMethods.ScriptToEmbeddedPerl(BasePrice, scriptManager.AuthoringSymbolTable, scriptManager.AuthoringConfiguration)));
            // An empty thousands separator leaves the key out entirely.
            if (ThousandsSeparator != "")
            {
                pfQst.Add("thousand_separator", new QstString(ScriptMethods.EmbeddedScriptToEmbeddedPerl(ThousandsSeparator, scriptManager.AuthoringSymbolTable, scriptManager.AuthoringConfiguration)));
            }

            // When decimals are hidden, neither decimal_separator nor number_decimals is added.
            if (ShowDecimals)
            {
                pfQst.Add("decimal_separator", new QstString(ScriptMethods.EmbeddedScriptToEmbeddedPerl(DecimalSeparator, scriptManager.AuthoringSymbolTable, scriptManager.AuthoringConfiguration)));
                pfQst.Add("number_decimals", new QstString(ScriptMethods.ScriptToEmbeddedPerl(NumDecimals, scriptManager.AuthoringSymbolTable, scriptManager.AuthoringConfiguration)));
            }

            pfQst.Add("price_variation_above", new QstString(ScriptMethods.ScriptToEmbeddedPerl(PriceVariationAbove, scriptManager.AuthoringSymbolTable, scriptManager.AuthoringConfiguration)));
            pfQst.Add("price_variation_below", new QstString(ScriptMethods.ScriptToEmbeddedPerl(PriceVariationBelow, scriptManager.AuthoringSymbolTable, scriptManager.AuthoringConfiguration)));
            pfQst.Add("round_to", new QstString(ScriptMethods.ScriptToEmbeddedPerl(PriceRounding, scriptManager.AuthoringSymbolTable, scriptManager.AuthoringConfiguration)));
            pfQst.Add("add_after_round", new QstString(ScriptMethods.ScriptToEmbeddedPerl(AddToRounded, scriptManager.AuthoringSymbolTable, scriptManager.AuthoringConfiguration)));

            // The rule's begin index is written as a plain integer, without script conversion.
            if (UsePriceInUnacceptables)
            {
                pfQst.Add("price_rule_begin", new QstInteger(PriceUnacceptableBegin));
                pfQst.Add("price_rule_text", new QstString(ScriptMethods.EmbeddedScriptToEmbeddedPerl(PriceUnacceptableLabel, scriptManager.AuthoringSymbolTable, scriptManager.AuthoringConfiguration)));
            }

            return pfQst;
        }

        //-------------------------------------------------------------------------------------
        // Error Checking
        public void StudyVerify(AcbcExercise acbcExercise, ErrorQueryResultList errorQueryResults, string errorPrefix)
        {
            // Only the local copy of the prefix is extended. The caller's string is unchanged.
            errorPrefix += "Pricing - ";

            errorQueryResults.AddRange(acbcExercise.LighthouseProject.VerifyNumericExpression(BasePrice, errorPrefix + "Base Price - "));
            errorQueryResults.AddRange(acbcExercise.LighthouseProject.VerifyNumericExpression(PriceVariationAbove, errorPrefix + "% Above Summed Price - "));
            errorQueryResults.AddRange(acbcExercise.LighthouseProject.VerifyNumericExpression(PriceVariationBelow, errorPrefix + "% Below Summed Price - "));

            //If above+below < 50%
            double dabove, dbelow;
            // The warning fires only when both values parse as plain numbers. For example, 20
            // above and 25 below give 45 and warn, while the defaults give 60 and do not.
            // Expressions that do not parse skip this check.
            if (NumericHelpers.IsDouble(PriceVariationAbove, out dabove) && NumericHelpers.IsDouble(PriceVariationBelow, out dbelow) && (dabove + dbelow < 50))
            {
                errorQueryResults.Add(new ErrorQueryResult(ErrorQueryResultType.Warning,
                    errorPrefix + "% Above/Below Summed Price - " +
                    String.Format("You have chosen a relatively low amount of random variation to apply to summed price (% Above + % Below < {0}).  Your estimates for price may have low precision, depending on the size of the \"base price\" relative to your \"level-based prices.\"  Please refer to the Help Documentation for Summed Pricing for more information.  You may also refer to the article entitled: \"Three Ways to Treat Overall Price in Conjoint Analysis\" (available in the Technical Papers Library at www.vendor.example) for guidance regarding an appropriate degree of random price variation for your study.", 50)
                    ));
            }

            errorQueryResults.AddRange(acbcExercise.LighthouseProject.VerifyNumericExpression(PriceRounding, errorPrefix + "Round to Nearest - "));
            errorQueryResults.AddRange(acbcExercise.LighthouseProject.VerifyNumericExpression(AddToRounded, errorPrefix + "Add to Rounded Price - "));

            if (UsePriceInUnacceptables)
            {
                // With zero unacceptable questions the feature is an error outright, and the range
                // check is skipped.
                if (acbcExercise.DesignParams.NumUnacceptables == 0)
                {
                    errorQueryResults.Add(new ErrorQueryResult(ErrorQueryResultType.Error,
                        errorPrefix + "Price in Unacceptables - Using Price in Unacceptables is not permitted when no Unacceptable questions exist."));
                }
                else if (!PriceUnacceptableBegin.IsBetween(1, acbcExercise.DesignParams.NumUnacceptables))
                {
                    // For example, with 3 unacceptable questions and a begin setting of 4, this
                    // error is reported with both numbers in the message.
                    errorQueryResults.Add(new ErrorQueryResult(ErrorQueryResultType.Error,
                        errorPrefix + "Invalid \"Begin on Unacceptable #\" setting - " +
                        String.Format("The first Unacceptable question allowed to include Price ({0}) must be between one and the number of Unacceptable questions ({1}).  This setting is found in the Unacceptables section of the Pricing tab in Exercise Settings.",
                            PriceUnacceptableBegin, acbcExercise.DesignParams.NumUnacceptables)));
                }
                // The label is verified even after an error above, so every problem appears in one
                // pass.
                errorQueryResults.AddRange(acbcExercise.LighthouseProject.VerifyScript(PriceUnacceptableLabel, errorPrefix + "Label for Price in Unacceptables - "));
            }

            // The currency symbol and thousands separator are always verified, unlike the decimal
            // settings, which depend on ShowDecimals.
            errorQueryResults.AddRange(acbcExercise.LighthouseProject.VerifyScript(CurrencySymbol, errorPrefix + "Currency Symbol - "));
            errorQueryResults.AddRange(acbcExercise.LighthouseProject.VerifyScript(ThousandsSeparator, errorPrefix + "Thousands Separator - "));

            if (ShowDecimals)
            {
                errorQueryResults.AddRange(acbcExercise.LighthouseProject.VerifyScript(DecimalSeparator, errorPrefix + "Decimal Separator - "));
                errorQueryResults.AddRange(acbcExercise.LighthouseProject.VerifyNumericExpression(NumDecimals, errorPrefix + "Number of Decimals - "));
            }

            //Check base price and component prices, make sure at least one is non-zero
            double dprice;
            // The all-zero check runs only when BasePrice parses as a number equal to zero. A base
            // price written as an expression skips it.
            if (double.TryParse(BasePrice, out dprice) && dprice == 0)
            {
                bool foundNonZeroComponentPrice = false;
                // Only attributes of type Normal contribute level prices. The cast below relies on
                // this type test.
                foreach (IAcbcAttribute att in acbcExercise.AttributeListManager.Attributes)
                {
                    if (att.AttributeType == AcbcAttributeType.Normal)
                    {
                        AcbcAttribute attribute = (AcbcAttribute)att;
                        foreach (string price in attribute.LevelPrices)
                        {
                            // A level price counts as non-zero if it parses to a non-zero number,
                            // or if it does not parse but is not blank, as with an expression.
                            // "0", "" and whitespace all count as zero.
                            bool parsePriceResult = double.TryParse(price, out double dparsed);
                            if ((parsePriceResult && dparsed != 0)
                                    || (!parsePriceResult && !string.IsNullOrWhiteSpace(price)))
                            {
                                foundNonZeroComponentPrice = true;
                                // This break leaves only the inner level loop. The outer loop
                                // keeps running, but the flag stays true.
                                break;
                            }
                        }
                    }
                }                

                // Reached as an error only when the base price is zero and no Normal attribute has
                // a non-zero level price.
                if (!foundNonZeroComponentPrice)
                {
                    errorQueryResults.Add(new ErrorQueryResult(ErrorQueryResultType.Error, errorPrefix + "The base price and component prices cannot all be zero."));
                }
            }
        }

        //-------------------------------------------------------------------------------------
        // ICloneable
        public AcbcSummedPricing Clone()
        {
            // Copies all fourteen settings. A new property must be added here as well as in Save
            // and in each case of Load.
            return new AcbcSummedPricing
            {
                BasePrice                = BasePrice,
                PriceVariationAbove      = PriceVariationAbove,
                PriceVariationBelow      = PriceVariationBelow,
                PriceRounding            = PriceRounding,
                AddToRounded             = AddToRounded,

                CurrencySymbol           = CurrencySymbol,
                CurrencySymbolPosition   = CurrencySymbolPosition,
                ThousandsSeparator       = ThousandsSeparator,
                ShowDecimals             = ShowDecimals,
                DecimalSeparator         = DecimalSeparator,
                NumDecimals              = NumDecimals,

                UsePriceInUnacceptables  = UsePriceInUnacceptables,
                PriceUnacceptableBegin   = PriceUnacceptableBegin,
                PriceUnacceptableLabel   = PriceUnacceptableLabel,
            };
        }

        /// <summary>
        /// The untyped interface member delegates to the typed Clone, so both return the same copy.
        /// </summary>
        object ICloneable.Clone()
        {
            return Clone();
        }

        //-------------------------------------------------------------------------------------
        // ILoadable/ISaveable
        private const int CurrentFileVersion = 2;

        public void Load(
            TextStreamReader reader,
            IProjectConversion projectConversion,
            IDictionary<string, object> dependencies)
        {
            // The first line of the block is the format version written by Save.
            var fileVersion = reader.ReadLineInt32();

            // Check version compatibility 
            if (fileVersion < CurrentFileVersion && !reader.ShouldConvert())
            {
                // Older versions are read only if reader.ShouldConvert allows it; otherwise
                // loading stops with this exception.
                throw new ProjectConversionCanceledException();
            }

            // Version 1 differs from version 2 only by one extra integer line before the settings.
            switch (fileVersion)
            {
                case 1:
                    // The extra integer of version 1 is read and discarded, which keeps the
                    // following fields aligned.
                    reader.ReadLineInt32();
                    BasePrice = reader.ReadTextBlock();
                    PriceVariationAbove = reader.ReadTextBlock();
                    PriceVariationBelow = reader.ReadTextBlock();
                    PriceRounding = reader.ReadTextBlock();
                    AddToRounded = reader.ReadTextBlock();

                    UsePriceInUnacceptables = reader.ReadLineBoolean();
                    PriceUnacceptableBegin = reader.ReadLineInt32();
                    PriceUnacceptableLabel = reader.ReadTextBlock();

                    CurrencySymbol = reader.ReadTextBlock();
                    CurrencySymbolPosition = (AcbcCurrencySymbolPosition)reader.ReadLineInt32();
                    ThousandsSeparator = reader.ReadTextBlock();
                    ShowDecimals = reader.ReadLineBoolean();
                    DecimalSeparator = reader.ReadTextBlock();
                    NumDecimals = reader.ReadTextBlock();
                    break;

                // This sequence must mirror Save field for field. Any change to one needs the same
                // change in the other and a new version number.
                case 2:
                    BasePrice = reader.ReadTextBlock();
                    PriceVariationAbove = reader.ReadTextBlock();
                    PriceVariationBelow = reader.ReadTextBlock();
                    PriceRounding = reader.ReadTextBlock();
                    AddToRounded = reader.ReadTextBlock();

                    UsePriceInUnacceptables = reader.ReadLineBoolean();
                    PriceUnacceptableBegin = reader.ReadLineInt32();
                    PriceUnacceptableLabel = reader.ReadTextBlock();

                    CurrencySymbol = reader.ReadTextBlock();
                    CurrencySymbolPosition = (AcbcCurrencySymbolPosition)reader.ReadLineInt32();
                    ThousandsSeparator = reader.ReadTextBlock();
                    ShowDecimals = reader.ReadLineBoolean();
                    DecimalSeparator = reader.ReadTextBlock();
                    NumDecimals = reader.ReadTextBlock();
                    break;

                default:
                    // Any unknown version, including one newer than CurrentFileVersion, throws
                    // with the reader's current line.
                    throw new InvalidFileVersionException(reader.Line);
            }
        }

        public void Save(TextStreamWriter writer, IDictionary<string, object> dependencies)
        {
            // The version is written first so Load can choose its parsing case.
            writer.WriteLine(CurrentFileVersion);

            writer.WriteTextBlock(BasePrice);
            writer.WriteTextBlock(PriceVariationAbove);
            writer.WriteTextBlock(PriceVariationBelow);
            writer.WriteTextBlock(PriceRounding);
            writer.WriteTextBlock(AddToRounded);

            // Booleans and integers take one line each, while strings are written as text blocks.
            writer.WriteLine(UsePriceInUnacceptables);
            writer.WriteLine(PriceUnacceptableBegin);
            writer.WriteTextBlock(PriceUnacceptableLabel);

            writer.WriteTextBlock(CurrencySymbol);
            // The enum is stored as its integer value and cast back in Load.
            writer.WriteLine((int)CurrencySymbolPosition);
            writer.WriteTextBlock(ThousandsSeparator);
            writer.WriteLine(ShowDecimals);
            writer.WriteTextBlock(DecimalSeparator);
            writer.WriteTextBlock(NumDecimals);
        }
    }
}
