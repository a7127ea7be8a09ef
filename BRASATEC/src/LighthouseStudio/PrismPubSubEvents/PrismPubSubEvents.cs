using Prism.Events;

namespace BRASATEC.LighthouseStudio.PrismPubSubEvents
{
    /// <summary>
    /// Used to notify the questionnaire of a status change for the attributes document
    /// </summary>
    public class AttributesChangedEvent : PubSubEvent { }    

    /// <summary>
    /// Used to notify the questionnaire of the Cbc Tasks Per Concepts being verified
    /// </summary>
    public class CbcConceptsPerTaskEvent : PubSubEvent<int> { }

    /// <summary>
    /// Used to notify the questionnaire of the None Option being verified (raw), along with the None Option Location (derived: custom|none)
    /// </summary>
    public class CbcNoneOptionAndLocationEvent : PubSubEvent<NoneOptionAndLocationPayload> { }

    /// <summary>
    /// Used to notify the questionnaire of the Num Tasks being verified (raw, and derived)
    /// </summary>
    public class CbcNumTasksChangedEvent : PubSubEvent<CbcNumTasksPayload> { }

    /// <summary>
    /// Used to notify the questionnaire of the Shelf facing/background color being verified
    /// </summary>
    public class CbcShelfFacingChangedEvent : PubSubEvent<bool> { }

    /// <summary>
    /// The raw None option, sent together with its derived location.
    /// </summary>
    public class NoneOptionAndLocationPayload
    {
        public Data.Cbc.Abstractions.CbcChoiceTaskNoneOption NoneOption { get; set; }
        public Models.CbcNoneOptionLocation Location { get; set; }
    }

    /// <summary>
    /// Task counts split into random and fixed tasks; the total is the sum of both.
    /// </summary>
    public class CbcNumTasksPayload
    {
        public int NumRandom { get; set; }
        public int NumFixed { get; set; }
    }

    /// <summary>
    /// Used to notify other sections of the app of a CalvaVel verify request
    /// </summary>
    public class ProjectVerifyRequestedEvent : PubSubEvent { }
}
