/*
 * Handler signature for ISupportDirtyEvents.DirtyChanged, passing the sender and its
 * DirtyEventArgs.
 */
namespace BRASATEC.Desktop.Application.Abstractions;
public delegate void DirtyEventHandler(object sender, DirtyEventArgs e);
