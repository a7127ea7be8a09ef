/*
 * Declares a WCF service contract with one operation, Issue, which takes a CommandRequest and
 * returns a CommandResponse.
 */
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Dispatcher;
using System.Windows.Threading;
using AldeTix.Wcf.Classes;

namespace AldeTix.Wcf.Interfaces
{
    [ServiceContract]
    public interface ICommandService
    {
        [OperationContract]
        CommandResponse Issue(CommandRequest request);
    }
}
