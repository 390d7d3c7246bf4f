/*
 * Payload type carrying one Diplom instance in Dpl.
 */
using GalaSoft.MvvmLight.Messaging;
using Diploma.Model;

namespace Diploma.MessageInfrastructure
{
    public class DiplomMessageCommunicator
    {
        public Diploma.Model.Diplom Dpl { get; set; }
    }
}
