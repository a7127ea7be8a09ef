/*
 * Holds one named respondent filter: a boolean expression in Logic plus a free-text Comment. The
 * project can save it to a line-based text stream, load it back, and show it as a leaf node of the
 * study tree. Equality and hashing look only at Name and Logic, so two filters that differ only in
 * Comment count as the same. Save writes a version line and then Name, Comment and Logic, and Load
 * reads them back in that same order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BRASATEC.Desktop.Data.Lighthouse.Project.Abstractions;
using BRASATEC.Extensions.Core;


namespace BRASATEC.ZaldeVia.Classes
{
    public class Filter : ICloneable<Filter>, ICloneable, IEquatable<Filter>, IPersistProjectData, IStudyNode
    {
        /// <summary>
        /// Save writes this number first, and Load can only read version 1.
        /// </summary>
        private const int CurrentFileVersion = 1;

        public Filter()
        {
            Name = string.Empty;
            Logic = string.Empty;
            Comment = string.Empty;
        }

        public Filter(string name, string logic, string comment)
        {
            Name = name;
            Logic = logic;
            Comment = comment;
        }

        public string Name { get; set; }
        public string Logic { get; set; }
        public string Comment { get; set; }

        public override bool Equals(object obj)
        {
            var cast = obj as Filter;
            return cast != null && Equals(cast);
        }

        public override int GetHashCode()
        {
            // Uses only Name and Logic, to match Equals; a null property adds 0.
            return ((Name != null ? Name.GetHashCode() : 0) * 397) ^ (Logic != null ? Logic.GetHashCode() : 0);
        }

        object ICloneable.Clone()
        {
            return Clone();
        }

        public Filter Clone()
        {
            return new Filter(Name, Logic, Comment);
        }

        public bool Equals(Filter other)
        {
            return Name == other.Name && Logic == other.Logic;
        }

        /// <summary>
        /// A version below 1 throws ProjectConversionCanceledException when reader.ShouldConvert()
        /// returns false. Any version other than 1 throws InvalidFileVersionException with the
        /// reader's current line.
        /// </summary>
        public void Load(TextStreamReader reader, IProjectConversion projectConversion, IDictionary<string, object> dependencies)
        {
            int serializedFileVersion = reader.ReadLineInt32();
            if (serializedFileVersion < 1 && !reader.ShouldConvert())
            {
                throw new ProjectConversionCanceledException();
            }

            switch (serializedFileVersion)
            {
                case 1:
                    Load1(reader, projectConversion, dependencies);
                    break;
                default:
                    throw new InvalidFileVersionException(reader.Line);
            }
        }

        private void Load1(TextStreamReader reader, IProjectConversion projectConversion, IDictionary<string, object> dependencies)
        {
            // The order here (Name, Comment, Logic) is not the constructor's parameter order, and
            // it must match Save.
            Name = reader.ReadLine();
            Comment = reader.ReadLine();
            Logic = reader.ReadLine();
        }

        public void Save(TextStreamWriter writer, IDictionary<string, object> dependencies)
        {
            writer.WriteLine(CurrentFileVersion);
            writer.WriteLine(Name);
            writer.WriteLine(Comment);
            writer.WriteLine(Logic);
        }

        public IEnumerable<IStudyNode> GetStudyNodeChildren()
        {
            return Enumerable.Empty<IStudyNode>();
        }

        public void AcceptVisitor(IStudyNodeVisitor visitor)
        {
            visitor.Visit(this);
        }
    }
}
