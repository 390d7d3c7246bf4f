/*
 * Payload type carrying one CourseName in its Crs property.
 */
using GalaSoft.MvvmLight.Messaging;
using Diploma.Model;

namespace Diploma.MessageInfrastructure
{
    public class CourseNameMessageCommunicator
    {
        public Diploma.Model.CourseName Crs { get; set; }
    }
}
