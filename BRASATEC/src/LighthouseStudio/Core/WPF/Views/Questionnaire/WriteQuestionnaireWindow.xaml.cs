/*
 * Code-behind for a WPF window that only loads its XAML through InitializeComponent and adds no
 * behaviour.
 */
using System.Windows;

namespace BRASATEC.LighthouseStudio.Core.WPF.Views.Questionnaire
{
    /// <summary>
    /// Interaction logic for WriteQuestionnaireWindow.xaml
    /// </summary>
    public partial class WriteQuestionnaireWindow : Window
    {
        public WriteQuestionnaireWindow()
        {
            InitializeComponent();
        }
    }
}
