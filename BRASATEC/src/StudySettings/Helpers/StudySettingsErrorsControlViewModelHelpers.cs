/*
 * Moves error messages between FormatSettings and the errors control view model. Create copies
 * each message's Id, Name and Message into a view model, selects the first one and copies the
 * format. Save writes the edited messages back by Id and then copies the format back.
 */
using System.Linq;

namespace StudySettings.Helpers
{
    public static class StudySettingsErrorsControlViewModelHelpers
    {
        public static StudySettings.ViewModels.StudySettingsErrorsControlViewModel Create(BRASATEC.Desktop.Wpf.Lighthouse.DialogService.Abstractions.IDialogService dialogService, BRASATEC.ZaldeVia.Classes.FormatSettings formatSettings)
        {
            return new StudySettings.ViewModels.StudySettingsErrorsControlViewModel(dialogService)
            {
                Errors = formatSettings.ErrMsgManager.ErrorMessages.Select(e =>
                {
                    return new ViewModels.ErrorViewModel
                    {
                        Id = e.Id,
                        Name = e.Name,
                        Message = e.Message
                    };
                }).ToList(),
                SelectedErrorIndex = 0,
                Format = formatSettings.ErrMsgManager.Format
            };
        }

        public static void Save(StudySettings.ViewModels.StudySettingsErrorsControlViewModel vm, BRASATEC.ZaldeVia.Classes.FormatSettings formatSettings)
        {
            // vm.Save() runs before Errors is read, so its result is part of what gets copied.
            vm.Save();
            // ToDictionary throws if two errors share an Id.
            var messages = vm.Errors.ToDictionary(e => e.Id, e => e.Message);
            foreach (var err in formatSettings.ErrMsgManager.ErrorMessages)
            {
                // Model messages whose Id is missing from the view model keep their text. View
                // model entries with no matching model Id are ignored.
                if (messages.TryGetValue(err.Id, out var msg))
                {
                    err.Message = msg;
                }
            }
            formatSettings.ErrMsgManager.Format = vm.Format;
        }
    }
}
