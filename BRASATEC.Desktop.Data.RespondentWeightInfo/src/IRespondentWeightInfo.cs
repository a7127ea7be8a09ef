namespace BRASATEC.Desktop.Data.RespondentWeightInfo
{
    public interface IRespondentWeightInfo
    {
        /// <summary>
        /// Variable used to weigh the respondent.
        /// 0 - Will force the weight to 1
        /// If this is not the case we will take the variable and that is the weight.
        /// </summary>
        int WeightingVariable { get; set; }

        /// <summary>
        /// Returns 1 when WeightingVariable is 0, and 0 when the chosen value is NaN.
        /// </summary>
        double GetRespondentWeight(double[] adVariables);
    }
}
