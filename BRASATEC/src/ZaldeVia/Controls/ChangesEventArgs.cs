/*
 * Handler shape that takes a sender and ChangeStyleEventArgs.
 */
namespace BRASATEC.ZaldeVia.Controls
{
    public delegate void ChangeStyleEventHandler(object sender, ChangeStyleEventArgs e);
}
