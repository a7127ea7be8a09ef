/*
 * Gives a visitor over the study tree a do-nothing default for every node type, plus a depth-first
 * walk and a static helper for building joined ids. A subclass overrides the Visit overloads it
 * needs, then calls VisitNodesRecursively on a root node. The walk calls AcceptVisitor on each
 * node, which routes back into one of these overloads, and then descends into the node's children.
 * Any state gathered along the way belongs to the subclass, because this class holds no instance
 * fields.
 */
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;

namespace BRASATEC.ZaldeVia.Classes
{
    /// <summary>
    /// Base visitor for the study tree. Every Visit overload does nothing, so a subclass overrides
    /// only the node types it cares about, and all other nodes are passed over without error.
    /// </summary>
    public abstract class StudyNodeVisitor : IStudyNodeVisitor
    {
        /// <summary>
        /// The separator is also a legal sequence inside a segment. A segment that contains " - "
        /// makes the joined id ambiguous, so ids cannot be split back into segments reliably.
        /// </summary>
        private const string IdJoiner = " - ";

        /// <summary>
        /// An empty argument list yields an empty string. A single argument is returned without any
        /// separator.
        /// </summary>
        public static string JoinIds(params string[] ids)
        {
            // string.Join treats a null element as an empty string, so JoinIds("Q1", null, "3")
            // gives "Q1 -  - 3" with two spaces in the middle, and JoinIds("Q1", "2") gives "Q1 -
            // 2".
            return string.Join(IdJoiner, ids);
        }

        /// <summary>
        /// A basic traversal of the study tree
        /// </summary>
        /// <param name="node"></param>
        public virtual void VisitNodesRecursively(IStudyNode node)
        {
            // A null node is skipped quietly, and so is any null child, because each child passes
            // through this same check.
            if (node != null)
            {
                // AcceptVisitor dispatches back to the Visit overload that matches the node's
                // concrete type.
                node.AcceptVisitor(this);

                // The child collection is enumerated while Visit calls run, so a visitor should
                // not change the tree's structure during a walk.
                foreach (var child in node.GetStudyNodeChildren())
                {
                    // The walk is pre-order: a parent's Visit runs before any of its children, and
                    // siblings are visited in the order GetStudyNodeChildren yields them. For a
                    // root R with children A and B, where A has a child C, the order is R, A, C,
                    // B. Each level of nesting adds a stack frame, so depth is bounded by the call
                    // stack.
                    VisitNodesRecursively(child);
                }
            }
        }

        #region IStudyNodeVisitor members
        /// <summary>
        /// The root project overload takes an interface type, while most other overloads take
        /// concrete classes. Which overload a node reaches is fixed by the type that its
        /// AcceptVisitor passes in, not by anything in this class.
        /// </summary>
        public virtual void Visit(ILighthouseProject node)
        { }

        public virtual void Visit(IListManager listManager)
        { }

        public virtual void Visit(PredefinedList predefinedList)
        { }

        public virtual void Visit(ListItem listItem)
        { }

        public virtual void Visit(ConstructedList constructedList)
        { }

        public virtual void Visit(QuestionManager questionManager)
        { }

        public virtual void Visit(PageBreak pageBreak)
        { }

        public virtual void Visit(LoginQuestion loginQuestion)
        { }

        public virtual void Visit(SelectQuestion selectQuestion)
        { }

        public virtual void Visit(NumericQuestion numericQuestion)
        { }

        public virtual void Visit(OpenEndQuestion openEndQuestion)
        { }

        public virtual void Visit(ConstantSumQuestion constantSumQuestion)
        { }

        public virtual void Visit(RankingQuestion rankingQuestion)
        { }

        public virtual void Visit(SemanticDiffQuestion semanticDiffQuestion)
        { }

        public virtual void Visit(TextQuestion textQuestion)
        { }

        public virtual void Visit(TerminationQuestion terminatingQuestion)
        { }

        public virtual void Visit(Skip skip)
        { }

        public virtual void Visit(GridQuestion gridQuestion)
        {

        }

        /// <summary>
        /// GridVariable and each typed grid variable below it have their own overload. Overriding
        /// only this one does not by itself handle nodes that are routed to one of the typed
        /// overloads, so a subclass that needs every grid variable may have to override all of
        /// them.
        /// </summary>
        public virtual void Visit(GridVariable gridVariable)
        {
        }

        public virtual void Visit(GridVariableSelect gridVariable)
        {

        }

        public virtual void Visit(GridVariableNumeric gridVariable)
        {

        }

        public virtual void Visit(GridVariableOpenEnd gridVariable)
        {

        }

        public virtual void Visit(GridVariableConstantSum gridVariable)
        {

        }

        public virtual void Visit(GridVariableRanking gridVariable)
        {

        }

        public virtual void Visit(FreeFormatQuestion freeFormatQuestion)
        {

        }

        /// <summary>
        /// This overload takes the interface type. A node dispatched through it does not reach the
        /// concrete free-format variable overloads that follow, unless it makes its own choice.
        /// </summary>
        public virtual void Visit(Interfaces.IFreeFormatVariable freeFormatVariable)
        {
        }

        /// <summary>
        /// Each concrete free-format variable type has its own overload here, separate from the
        /// interface overload above. A subclass has to override the ones its nodes are actually
        /// routed to.
        /// </summary>
        public virtual void Visit(FreeFormatVariableRadio freeFormatVariable)
        {
        }

        public virtual void Visit(FreeFormatVariableCheckBox freeFormatVariable)
        {
        }

        public virtual void Visit(FreeFormatVariableComboBox freeFormatVariable)
        {
        }

        public virtual void Visit(FreeFormatVariableNumeric freeFormatVariable)
        {
        }

        public virtual void Visit(FreeFormatVariableText freeFormatVariable)
        {
        }

        public virtual void Visit(FreeFormatVariableTextArea freeFormatVariable)
        {
        }

        public virtual void Visit(FreeFormatVariableHidden freeFormatVariable)
        {
        }

        /// <summary>
        /// Quota questions and their cells are separate overloads. A visitor that totals cells
        /// needs to override QuotaCell, not only QuotaQuestion.
        /// </summary>
        public virtual void Visit(QuotaQuestion quotaQuestion)
        {

        }

        public virtual void Visit(QuotaCell quotaCell)
        {

        }

        public virtual void Visit(AttributeManager attributeManager)
        {

        }

        /// <summary>
        /// The conjoint attribute and level types come in a prefixed pair and an unprefixed pair,
        /// and all four are distinct overloads. Handling attributes in general can mean overriding
        /// both pairs.
        /// </summary>
        public virtual void Visit(LhsConjointAttribute attributeBase)
        {

        }

        public virtual void Visit(LhsConjointLevel level)
        {

        }

        public virtual void Visit(AttributeBase attributeBase)
        {
        }

        public virtual void Visit(Level level)
        {
        }

        public virtual void Visit(AcbcAttributeListManager attributeListManager)
        {
        }

        public virtual void Visit(AcbcListAttribute baseAttribute)
        {

        }

        /// <summary>
        /// The namespace-qualified name fixes which ListAttribute type this overload accepts.
        /// </summary>
        public virtual void Visit(BRASATEC.ZaldeVia.ListAttribute listAttribute)
        {
        }

        public virtual void Visit(MaxDiffManager maxDiffManager)
        {
        }

        public virtual void Visit(MaxDiffExercise maxDiffExercise)
        {
        }

        public virtual void Visit(MaxDiffQuestion maxDiffQuestion)
        {
        }

        /// <summary>
        /// The CBC manager, exercise and question overloads sit beside overloads for template and
        /// settings nodes. Each is a separate node type in the tree, so overriding the question
        /// overload alone skips the settings.
        /// </summary>
        public virtual void Visit(CbcManager cbcManager)
        {
        }

        public virtual void Visit(CbcExercise cbcExercise)
        {
        }

        public virtual void Visit(CbcQuestion cbcQuestion)
        {
        }

        public virtual void Visit(CbcTaskTemplate cbcTaskTemplate)
        {
        }

        public virtual void Visit(CbcNoneOptionSettings cbcNoneOptionSettings)
        {
        }

        public virtual void Visit(CbcConstantSumSettings cbcConstantSumSettings)
        {
        }

        public virtual void Visit(CbcShelfFacingDisplaySettings cbcShelfFacingDisplaySettings)
        {
        }

        /// <summary>
        /// The ACBC block has a separate overload for each question settings kind, in addition to
        /// the manager, exercise and question overloads.
        /// </summary>
        public virtual void Visit(AcbcManager acbcManager)
        {
        }

        public virtual void Visit(AcbcExercise acbcExercise)
        {
        }

        public virtual void Visit(AcbcQuestion acbcQuestion)
        {
        }

        public virtual void Visit(AcbcByoQuestionSettings byoSettings)
        {
        }

        public virtual void Visit(AcbcScreenerQuestionSettings screenerSettings)
        {
        }

        /// <summary>
        /// The Models prefix fixes which type this overload accepts.
        /// </summary>
        public virtual void Visit(Models.AcbcMustHaveQuestionSettings mustHaveSettings)
        {
        }

        public virtual void Visit(AcbcUnacceptableQuestionSettings unacceptableSettings)
        {
        }

        public virtual void Visit(AcbcTournamentQuestionSettings tournamentSettings)
        {
        }

        public virtual void Visit(AcbcCalibrationQuestionSettings calibrationSettings)
        {
        }

        /// <summary>
        /// ACA exercises get one overload per template type as well as overloads for the manager,
        /// exercise and question.
        /// </summary>
        public virtual void Visit(AcaManager acaManager)
        {
        }

        public virtual void Visit(AcaExercise acaExercise)
        {
        }

        public virtual void Visit(AcaQuestion acaQuestion)
        {
        }

        public virtual void Visit(AcaCalibrationsTemplate acaCalibrationTemplate)
        {
        }

        public virtual void Visit(AcaImportancesTemplate acaImportanceTemplate)
        {
        }

        public virtual void Visit(AcaPairsTemplate acaPairTemplate)
        {
        }

        public virtual void Visit(AcaRatingsTemplate acaRatingTemplate)
        {
        }

        public virtual void Visit(CvaManager cvaManager)
        {
        }

        public virtual void Visit(CvaExercise cvaExercise)
        {
        }

        public virtual void Visit(CvaQuestion cvaQuestion)
        {
        }

        public virtual void Visit(FormatSettings formatSettings)
        {
        }

        /// <summary>
        /// Error messages are reached through their manager node like other children. The walk
        /// visits the manager first and then each message.
        /// </summary>
        public virtual void Visit(ErrorMessageManager errorMessageManager)
        {
        }

        public virtual void Visit(ErrorMessage errorMessage)
        {
        }

        public virtual void Visit(SurveyAccessManager surveyAccessManager)
        {
        }

        public virtual void Visit(ExportManager exportManager)
        {
        }

        public virtual void Visit(ExportJob exportJob)
        {
        }

        /// <summary>
        /// Overloads are told apart only by parameter type, so a parameter's name has no effect on
        /// which method a node reaches.
        /// </summary>
        public virtual void Visit(RecodeMapList recodeManager)
        {
        }

        public virtual void Visit(RecodeMap recodeMap)
        {
        }

        public virtual void Visit(RecodeManager recodeManager)
        {
        }

        /// <summary>
        /// FilterList and FilterManager are different node types with separate overloads, so
        /// overriding one does not handle the other.
        /// </summary>
        public virtual void Visit(FilterList filterManager)
        {
        }

        public virtual void Visit(Filter filter)
        {
        }

        public virtual void Visit(FilterManager filterManager)
        {
        }

        public virtual void Visit(DataGeneratorSettings dataGeneratorSettings)
        {
        }

        /// <summary>
        /// Weights and WeightSettings are separate overloads, so a subclass has to override each
        /// one it needs.
        /// </summary>
        public virtual void Visit(Weights weights)
        {
        }

        public virtual void Visit(WeightSettings weightSettings)
        {
        }

       
        #endregion
    }
}
