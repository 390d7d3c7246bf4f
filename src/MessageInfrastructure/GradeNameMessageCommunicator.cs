/*
 * Payload type carrying one GradeName instance in Spl.
 */
using GalaSoft.MvvmLight.Messaging;
using Diploma.Model;

namespace Diploma.MessageInfrastructure
{
    public class GradeNameMessageCommunicator
    {
        public Diploma.Model.GradeName Spl { get; set; }
    }
}
