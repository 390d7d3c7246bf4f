/*
 * Payload type carrying one IDataService instance in Srp.
 */
using GalaSoft.MvvmLight.Messaging;

namespace Diploma.MessageInfrastructure
{
    public class DialogMessageCommunicator
    {
        public Diploma.Model.IDataService Srp { get; set; }
    }
}
