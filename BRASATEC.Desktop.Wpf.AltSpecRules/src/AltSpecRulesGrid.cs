/*
 * Builds the rules editor's visual tree at run time by parsing a XAML string, and lets the
 * application show an AltSpecRulesViewModel through it without further wiring. Every binding in
 * the markup resolves against the inherited data context, so the grid works only when that context
 * is the view model. The combo box lists AvailablePrimaryAttributes, the add button sends the
 * picked attribute number to AddRuleCommand, and each check box writes IsSelected, which marks the
 * editor changed.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

namespace BRASATEC.Desktop.Wpf.AltSpecRules
{
    /// <summary>
    /// The rules editor for an <see cref="AltSpecRulesViewModel"/> data context: a primary
    /// attribute picker with an add button, then per rule its levels, each with a check box per
    /// attribute that applies at that level.
    /// </summary>
    public class AltSpecRulesGrid : UserControl
    {
        /// <summary>
        /// The combo box's SelectedValue is the chosen item's Attribute number; with nothing chosen
        /// it is null, which reaches AddRuleCommand as an empty int? whose can-execute test is
        /// false. The Delete button looks up the nearest ItemsControl ancestor, the outer list of
        /// rules, because the button's own data context is the rule being deleted.
        /// </summary>
        private const string Layout = @"
<DockPanel xmlns='http://schemas.microsoft.com/winfx/2006/xaml/presentation'
           xmlns:x='http://schemas.microsoft.com/winfx/2006/xaml'>
  <StackPanel DockPanel.Dock='Top' Orientation='Horizontal' Margin='4'>
    <TextBlock Text='Primary attribute:' VerticalAlignment='Center' Margin='0,0,6,0'/>
    <ComboBox x:Name='PrimaryAttribute' MinWidth='160' ItemsSource='{Binding AvailablePrimaryAttributes}'
              DisplayMemberPath='Label' SelectedValuePath='Attribute'/>
    <Button Content='Add Rule' Margin='6,0,0,0' Padding='8,2'
            Command='{Binding AddRuleCommand}' CommandParameter='{Binding SelectedValue, ElementName=PrimaryAttribute}'/>
  </StackPanel>
  <ScrollViewer VerticalScrollBarVisibility='Auto'>
    <ItemsControl ItemsSource='{Binding AltSpecRules}'>
      <ItemsControl.ItemTemplate>
        <DataTemplate>
          <GroupBox Margin='4'>
            <GroupBox.Header>
              <StackPanel Orientation='Horizontal'>
                <TextBlock Text='{Binding Label}' FontWeight='Bold' VerticalAlignment='Center'/>
                <Button Content='Delete' Margin='8,0,0,0' Padding='6,0'
                        Command='{Binding DataContext.DeleteRuleCommand, RelativeSource={RelativeSource AncestorType=ItemsControl}}'
                        CommandParameter='{Binding}'/>
              </StackPanel>
            </GroupBox.Header>
            <ItemsControl ItemsSource='{Binding Levels}'>
              <ItemsControl.ItemTemplate>
                <DataTemplate>
                  <DockPanel Margin='2'>
                    <TextBlock DockPanel.Dock='Left' Width='160' Text='{Binding Label}' TextTrimming='CharacterEllipsis'/>
                    <ItemsControl ItemsSource='{Binding ConditionalAttributes}'>
                      <ItemsControl.ItemsPanel>
                        <ItemsPanelTemplate>
                          <WrapPanel/>
                        </ItemsPanelTemplate>
                      </ItemsControl.ItemsPanel>
                      <ItemsControl.ItemTemplate>
                        <DataTemplate>
                          <CheckBox Margin='0,0,10,0' Content='{Binding Label}' IsChecked='{Binding IsSelected}'/>
                        </DataTemplate>
                      </ItemsControl.ItemTemplate>
                    </ItemsControl>
                  </DockPanel>
                </DataTemplate>
              </ItemsControl.ItemTemplate>
            </ItemsControl>
          </GroupBox>
        </DataTemplate>
      </ItemsControl.ItemTemplate>
    </ItemsControl>
  </ScrollViewer>
</DockPanel>";

        public AltSpecRulesGrid()
        {
            // Parsed afresh for each instance, so no two grids share elements.
            Content = (UIElement)XamlReader.Parse(Layout);
        }
    }

    /// <summary>
    /// Lets any content control show an <see cref="AltSpecRulesViewModel"/> as an
    /// <see cref="AltSpecRulesGrid"/>, by an application-wide data template.
    /// </summary>
    public static class RegisterMVVMHandlers
    {
        public static void Register()
        {
            var resources = System.Windows.Application.Current?.Resources;
            // A template keyed by a DataTemplateKey of the type, rather than by a name, is applied
            // implicitly to any content of that type that finds it in the resources.
            var key = new DataTemplateKey(typeof(AltSpecRulesViewModel));
            // Does nothing when there is no running application or a template is already
            // registered, so calling Register more than once adds nothing.
            if (resources == null || resources.Contains(key))
            {
                return;
            }

            // The factory creates a new grid each time the template is applied, and that grid
            // inherits the view model as its data context.
            resources.Add(key, new DataTemplate(typeof(AltSpecRulesViewModel))
            {
                VisualTree = new FrameworkElementFactory(typeof(AltSpecRulesGrid))
            });
        }
    }
}
