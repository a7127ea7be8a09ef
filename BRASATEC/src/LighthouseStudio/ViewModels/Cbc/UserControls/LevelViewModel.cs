/*
 * List item for one level, adding a notifying null-level flag to the shared text, label, position
 * and selection state.
 */
namespace BRASATEC.LighthouseStudio.ViewModels.Cbc.UserControls
{
    public class LevelViewModel : DisplayAndFriendlyTextViewModelBase
    {
        private bool _nullLevel;

        public bool NullLevel
        {
            get { return _nullLevel; }
            set
            {
                _nullLevel = value;
                RaisePropertyChanged("NullLevel");
            }
        }
    }
}
