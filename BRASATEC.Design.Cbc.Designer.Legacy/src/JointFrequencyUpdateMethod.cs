/*
 * Lists three modes, Update, NoUpdate and PartialUpdate, with implicit values 0, 1 and 2.
 */
namespace BRASATEC.Design.Cbc.Designer.Legacy
{
    internal enum JointFrequencyUpdateMethod
    {
        Update,
        NoUpdate,
        PartialUpdate
    }
}
