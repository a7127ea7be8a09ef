/*
 * Four directions with implicit values 0 to 3 in declared order, so reordering them changes their
 * numbers.
 */
namespace BRASATEC.ZaldeVia.Interfaces
{
    public enum MoveDirection
    {
        Up,
        Down,
        Left,
        Right,
    };
}
