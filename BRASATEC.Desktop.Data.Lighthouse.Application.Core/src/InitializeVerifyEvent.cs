/*
 * Prism event that hands an IVerifyResultsLog instance to its subscribers when published.
 */
using Prism.Events;
using BRASATEC.Desktop.Data.Lighthouse.Application.Abstractions;

namespace BRASATEC.Desktop.Data.Lighthouse.Application.Core
{
    public class InitializeVerifyEvent : PubSubEvent<IVerifyResultsLog>
    {
    }
}
