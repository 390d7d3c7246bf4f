/*
 * Payload type carrying one bool flag, ChangeGradeName.
 */
using GalaSoft.MvvmLight.Messaging;

namespace Diploma.MessageInfrastructure
{
    public class ChangeGradeNameMessageCommunicator
    {
        public bool ChangeGradeName { get; set; }
    }
}
