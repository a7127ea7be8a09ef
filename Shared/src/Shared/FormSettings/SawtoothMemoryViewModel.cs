/*
 * Persists and restores a window's size, and depending on SaveMode its position and WindowState,
 * under a key each subclass supplies through MemoryKey. The view binds to Top, Left, Height, Width
 * and WindowState. The save command writes these values through the helpers, and writes the state
 * through the forms settings. The load command reads them back, and if no position is applied it
 * centers the window over the current dialog owner. WindowState changes are tracked so that a
 * minimized window is saved with its last visible state.
 */
namespace Shared.FormSettings
{
    using System.Windows;
    using Prism.Commands;
    using Prism.Mvvm;
    using WPF.Core;

    public abstract class SawtoothMemoryViewModel : BindableBase
    {
        private readonly IFormSettingsHelpers _formSettingsHelpers;
        private readonly IDialogService _dialogService;
        private readonly IFormsSettings _formsSettings;

        public SawtoothMemoryViewModel(IFormsSettings formsSettings, IFormSettingsHelpers formSettingsHelpers, IDialogService dialogService)
        {
            _formsSettings = formsSettings;
            _formSettingsHelpers = formSettingsHelpers;
            _dialogService = dialogService;
            LoadWindowDimensionsCommand = new DelegateCommand(LoadWindowDimensionsExecute);
            SaveWindowDimensionsCommand = new DelegateCommand(SaveWindowDimensionsExecute);
        }

        public abstract string MemoryKey { get; }

        /// <summary>
        /// The window state is stored under its own key derived from MemoryKey; for example,
        /// "Orders" gives "Orders.WinState".
        /// </summary>
        private string _windowStateKey => MemoryKey + ".WinState";

        /// <summary>
        /// Override this if you want the window's top and left (and, with SizeLocationState,
        /// its state) to be saved and restored as well as its size.
        /// </summary>
        public virtual WindowSaveMode SaveMode { get; }

        /// <summary>
        /// Holds the most recent non-minimized state, so that saving while minimized does not
        /// reopen the window minimized.
        /// </summary>
        private WindowState _lastVisibleState;

        private WindowState _windowState;
        public WindowState WindowState
        {
            get => _windowState;
            set
            {
                SetProperty(ref _windowState, value);
                // Runs after SetProperty has stored the new value, so the check sees the updated
                // state.
                RememberLastVisibleState();
            }
        }

        private double _top;
        public double Top
        {
            get => _top;
            set => SetProperty(ref _top, value);
        }

        private double _left;
        public double Left
        {
            get => _left;
            set => SetProperty(ref _left, value);
        }

        private double? _height;
        public double? Height
        {
            get => _height;
            set => SetProperty(ref _height, value);
        }

        private double? _width;
        public double? Width
        {
            get => _width;
            set => SetProperty(ref _width, value);
        }

        public DelegateCommand SaveWindowDimensionsCommand { get; }

        private void SaveWindowDimensionsExecute()
        {
            // Without a key there is nowhere to store the values, so nothing is saved.
            if (MemoryKey == null)
                return;

            if (SaveMode == WindowSaveMode.SizeLocationState)
            {
                var state = WindowState;
                if (state == WindowState.Minimized)
                    state = _lastVisibleState;

                _formsSettings.SetSetting(_windowStateKey, (int)state);
                _formsSettings.Save();
            }

            // -1 marks an unset size, and loading treats it as no stored value. Coordinates and
            // sizes are truncated to int.
            int height = Height.HasValue ? (int)Height.Value : -1;
            int width = Width.HasValue ? (int)Width.Value : -1;
            _formSettingsHelpers.SaveWindowSettings(
                MemoryKey, (int)Top, (int)Left, height, width, true);

        }

        public DelegateCommand LoadWindowDimensionsCommand { get; }

        private void LoadWindowDimensionsExecute()
        {
            if (MemoryKey == null)
                return;

            // Reloads the settings first, so the state read at the end comes from the stored
            // values.
            _formsSettings.Load();

            _formSettingsHelpers.GetWindowSettings(
                MemoryKey, out int top, out int left, out int height, out int width,
                SaveMode != WindowSaveMode.SizeOnly);

            // Either int.MinValue or -1 means no stored size, and the current Height or Width is
            // then left unchanged.
            if (height != int.MinValue && height != -1)
                Height = height;
            if (width != int.MinValue && width != -1)
                Width = width;
            // Stays true unless a stored top or left was applied, which turns centering off.
            bool center = true;
            if (SaveMode != WindowSaveMode.SizeOnly)
            {
                if (top != int.MinValue)
                {
                    Top = top;
                    center = false;
                }
                if (left != int.MinValue)
                {
                    Left = left;
                    center = false;
                }
            }


            // Centers the window on each axis whose size is known. For example, an owner at Left
            // 100 with Width 800 and a window of Width 400 gives 100 + (800 - 400) / 2 = 300. A
            // negative result is clamped to 0.
            if (center || SaveMode == WindowSaveMode.SizeOnly)
            {
                var owner = _dialogService.CurrentWindowOwner;
                if (owner != null)
                {
                    if (Width.HasValue)
                    {
                        Left = owner.Left + ((owner.Width - Width.Value) / 2);
                        if (Left < 0)
                            Left = 0;
                    }
                    if (Height.HasValue)
                    {
                        Top = owner.Top + ((owner.Height - Height.Value) / 2);
                        if (Top < 0)
                            Top = 0;
                    }
                }
            }

            // A missing state defaults to 0, which is WindowState.Normal.
            if (SaveMode == WindowSaveMode.SizeLocationState)
                WindowState = (WindowState)_formsSettings.GetSetting<int>(_windowStateKey, 0);
        }

        /// <summary>
        /// Used to remember the last WindowState that isn't minimized
        /// </summary>
        private void RememberLastVisibleState()
        {
            // Minimized is skipped, so _lastVisibleState keeps the last Normal or Maximized value.
            if (WindowState != WindowState.Minimized)
            {
                _lastVisibleState = WindowState;

                // save the dimensions as well
                _top = Top;
                _left = Left;
                _height = Height;
                _width = Width;
            }
        }
    }
}
