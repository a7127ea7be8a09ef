using System;
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;
using BRASATEC.Data.Demographics.Abstractions;

namespace BRASATEC.Analysis.Weighting
{
    /// <summary>
    /// Weights respondents by a numeric demographic variable.
    /// </summary>
    public class RespondentWeightingProvider : IRespondentWeightingProvider
    {
        private readonly IDemographicProvider _demographics;
        private readonly string _weightVariable;
        private readonly CultureInfo _culture;

        private RespondentWeightingProvider(IDemographicProvider demographics, string weightVariable, CultureInfo culture)
        {
            _demographics = demographics ?? throw new ArgumentNullException(nameof(demographics));
            _weightVariable = weightVariable ?? throw new ArgumentNullException(nameof(weightVariable));
            _culture = culture ?? CultureInfo.CurrentCulture;
        }

        /// <param name="demographics">The respondents' demographic values.</param>
        /// <param name="weightVariable">The label of the variable holding the weights.</param>
        /// <param name="culture">The culture the weights are written in.</param>
        public static IRespondentWeightingProvider Create(IDemographicProvider demographics, string weightVariable, CultureInfo culture)
        {
            return new RespondentWeightingProvider(demographics, weightVariable, culture);
        }

        /// <summary>
        /// The respondent's value of the weight variable; null when the respondent or the value is
        /// missing or blank.
        /// </summary>
        /// <exception cref="FormatException">The value is not a number.</exception>
        public Task<double?> GetWeightAsync(string respondentId, CancellationToken cancellationToken = default)
        {
            var values = _demographics.GetRespondent(respondentId);
            if (values == null || !values.TryGetValue(_weightVariable, out var value) || string.IsNullOrWhiteSpace(value))
            {
                return Task.FromResult<double?>(null);
            }

            return Task.FromResult<double?>(double.Parse(value, NumberStyles.Float | NumberStyles.AllowThousands, _culture));
        }
    }
}
