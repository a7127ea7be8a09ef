/*
 * Chooses whether ApiRequest writes a null property as an empty field or omits it.
 */
namespace BRASATEC.Desktop.LocalServer.Perl {
  public enum NullValueHandling {
    Ignore,
    Include
  }
}
