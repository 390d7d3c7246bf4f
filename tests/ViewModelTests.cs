/*
 * Drives the view models through the default messenger the way MainViewModel.ShowDialog does: the
 * view model is built, then the service is sent, then the object, and then a command runs. Each
 * test calls Cleanup at the end so its view models stop receiving messages sent by later tests.
 */
using System;
using System.Linq;
using Diploma.MessageInfrastructure;
using Diploma.Model;
using Diploma.ViewModel;
using GalaSoft.MvvmLight.Messaging;
using Xunit;

namespace Diploma.Tests
{
    public class ViewModelTests
    {
        [Fact]
        public void DiplomDialogSavesTheSentDiplomThroughTheSentService()
        {
            var dialog = new DiplomViewModel();
            var service = new DataService();
            var dpl = new Diplom { D1 = "Петров Пётр Петрович", D2 = "777", D3 = new DateTime(2026, 6, 30) };
            // Sent after the view model exists, since its handlers register in the constructor;
            // the service goes first because Save needs it.
            Messenger.Default.Send(new DialogMessageCommunicator { Srp = service });
            Messenger.Default.Send(new DiplomMessageCommunicator { Dpl = dpl });

            dialog.SaveCommand.Execute(null);

            Assert.True(dpl.Id > 0);
            Assert.Contains(service.GetDiploms(), d => d.Id == dpl.Id);
            dialog.Cleanup();
        }

        [Fact]
        public void SavedGradeNameIsReloadedByTheMainView()
        {
            // The main view model must be alive to receive the change message that NameViewModel
            // sends after saving, which reloads GradeNames.
            var main = new MainViewModel();
            var dialog = new NameViewModel();
            Messenger.Default.Send(new DialogMessageCommunicator { Srp = new DataService() });
            Messenger.Default.Send(new GradeNameMessageCommunicator { Spl = new GradeName() });
            dialog.Name = "История";

            dialog.OkCommand.Execute(null);

            Assert.Contains(main.GradeNames, n => n.Name == "История");
            dialog.Cleanup();
            main.Cleanup();
        }

        [Fact]
        public void MainViewDeletesTheSelectedDiplomAndReloads()
        {
            // Created before MainViewModel, so the constructor's load already includes the new
            // row, which Last() then picks.
            new DataService().CreateDiplom(new Diplom { D1 = "Сидоров", D2 = "888" });
            var main = new MainViewModel();
            main.SelectedDiplom = main.Diploms.Last();

            main.DeleteDiplomCommand.Execute(null);

            Assert.DoesNotContain(main.Diploms, d => d.D2 == "888");
            main.Cleanup();
        }
    }
}
