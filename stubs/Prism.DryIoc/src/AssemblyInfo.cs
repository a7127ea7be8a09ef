// Stand-in for Prism.DryIoc: the XAML namespace of the library, as the application XAML declares it.
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://prismlibrary.com/", "Prism.DryIoc")]
