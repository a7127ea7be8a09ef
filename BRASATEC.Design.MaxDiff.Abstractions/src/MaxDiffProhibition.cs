/*
 * Holds a pair of integers as a plain mutable object with public setters.
 */
using System.ComponentModel.DataAnnotations;


namespace BRASATEC.Design.MaxDiff.Abstractions
{
    public class MaxDiffProhibition
    {
        /// <summary>
        /// No range check or ordering between Item1 and Item2 is enforced here.
        /// </summary>
        public int Item1
        {
            get; set;
        }
        public int Item2
        {
            get; set;
        }
    }
}
