/*
 * Payload type carrying one bool flag, ChangeCourseName.
 */
using GalaSoft.MvvmLight.Messaging;

namespace Diploma.MessageInfrastructure
{
    public class ChangeCourseNameMessageCommunicator
    {
        public bool ChangeCourseName{ get; set; }
    }
}
