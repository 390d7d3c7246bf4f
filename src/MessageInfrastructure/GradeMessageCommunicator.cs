/*
 * Payload type carrying one Grade instance in Grd.
 */
using GalaSoft.MvvmLight.Messaging;
using Diploma.Model;

namespace Diploma.MessageInfrastructure
{
    public class GradeMessageCommunicator
    {
        public Diploma.Model.Grade Grd { get; set; }
    }
}
