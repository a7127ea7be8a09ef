/*
 * Writes an XML layout file that maps columns of a tabular data file to the respondent ID, an
 * optional fit value, demographic variables, and the utility parameters of a conjoint attribute
 * model. One running column counter passes through the attribute, interaction and none sections in
 * that order, so the order in which they are written sets every parameter's column number. Each
 * attribute's coding method decides how many columns it takes: part-worth takes one per level,
 * linear and user-specified take one, and excluded takes none.
 */
using BRASATEC.Data.Conjoint.Attributes.Abstractions;
using System.Collections.Generic;
using System.Text;
using System.Xml;

namespace BRASATEC.Files.Writers.Conjoint.OnlineSimulatorLayout
{
    public static class OnlineSimulatorLayoutFileWriter
    {
        /// <summary>
        /// Attributes are addressed by zero-based index, and AttributeCodingMethods is read with
        /// the same index, so it must have at least attributeModel.Count entries. Interactions also
        /// refer to attributes by zero-based index.
        /// </summary>
        public static void Create(string fileName, string creator, string projectName, string respIDColumnHeader, string fitColumnHeader, IList<string> demographicLabels, IAttributeModel attributeModel, bool containsNoneParameter)
        {
            // Opening the writer on a file name creates the file or overwrites an existing one.
            // The using block disposes the writer whether the method finishes or throws.
            using (XmlTextWriter textWriter = new XmlTextWriter(fileName, Encoding.UTF8))
            {
                textWriter.Formatting = Formatting.Indented;
                textWriter.WriteStartDocument();

                //Lay out document structure
                textWriter.WriteStartElement("sawtoothSoftwareLayout");
                textWriter.WriteAttributeString("creator", creator);

                //Check to see if fit name is given
                bool fitNameExists = !string.IsNullOrEmpty(fitColumnHeader);

                //Write out segmentation variables
                textWriter.WriteStartElement("segmentationVariables");
                //Always write out respondent ID
                textWriter.WriteStartElement("variable");
                // Column 1 is written unconditionally, even when respIDColumnHeader is null or
                // empty.
                textWriter.WriteAttributeString("column", "1");
                textWriter.WriteAttributeString("isRespondentId", "true");
                textWriter.WriteElementString("variableLabel", respIDColumnHeader);
                textWriter.WriteEndElement();

                if (demographicLabels != null)
                {
                    for (int i = 0; i < demographicLabels.Count; i++)
                    {
                        textWriter.WriteStartElement("variable");
                        // The demographic columns start just after the respondent ID and the
                        // optional fit column. This offset must stay equal to the base used for
                        // column_cnt further down, or the parameter columns will overlap the
                        // demographic ones.
                        int column = i + (fitNameExists ? 3 : 2);
                        textWriter.WriteAttributeString("column", column.ToString());
                        textWriter.WriteAttributeString("variableType", "number");
                        textWriter.WriteElementString("variableLabel", demographicLabels[i]);
                        textWriter.WriteEndElement();
                    }
                }

                // Closes segmentationVariables, so the fit element below is written under
                // utilities.
                textWriter.WriteEndElement();

                //Write utilities
                textWriter.WriteStartElement("utilities");
                textWriter.WriteElementString("runName", projectName);

                if (fitNameExists)
                {
                    textWriter.WriteStartElement("fit");
                    textWriter.WriteAttributeString("column", "2");
                    textWriter.WriteElementString("label", fitColumnHeader);
                    textWriter.WriteEndElement();
                }

                //Write attribute coding and parameters
                //Base column count
                int column_cnt = fitNameExists ? 3 : 2;

                //Advance the base column count past the demographic columns if any
                if (demographicLabels != null)
                    column_cnt += demographicLabels.Count;

                for (int idx = 0; idx < attributeModel.Count; ++idx)
                {
                    textWriter.WriteStartElement("attribute");
                    // Attribute numbers in the file are one-based, and interactions refer to them
                    // the same way.
                    textWriter.WriteAttributeString("number", string.Format("{0}", idx + 1));
                    // XmlWriter only accepts attributes before any child element, so the coding
                    // and column attributes have to be written here, before the label element.
                    switch (attributeModel.AttributeCodingMethods[idx])
                    {
                        case AttributeCodingMethod.PartWorth:
                            textWriter.WriteAttributeString("coding", "partworth");
                            break;
                        case AttributeCodingMethod.Linear:
                        case AttributeCodingMethod.UserSpecified:
                            textWriter.WriteAttributeString("coding", "linear");
                            // The post-increment writes the current column and then moves the
                            // counter on. The attribute's one linear column is therefore taken
                            // before any later attribute or interaction column.
                            textWriter.WriteAttributeString("column", string.Format("{0}", column_cnt++));
                            break;
                        case AttributeCodingMethod.Piecewise:
                        case AttributeCodingMethod.LogLinear:
                            // Log-linear and piecewise codings stop the whole write with an exception, which
                            // leaves a partial file behind.
                            throw new System.Exception("This attribute coding is unsupported at this time.");
                        case AttributeCodingMethod.Excluded:
                            textWriter.WriteAttributeString("coding", "excluded");
                            break;
                        default:
                            throw new System.Exception("Unknown attribute coding");
                    }

                    textWriter.WriteElementString("label", attributeModel[idx].Label);

                    //Write levels
                    switch (attributeModel.AttributeCodingMethods[idx])
                    {
                        case AttributeCodingMethod.PartWorth:
                            for (int i = 0; i < attributeModel[idx].Count; i++)
                            {
                                textWriter.WriteStartElement("level");
                                textWriter.WriteAttributeString("number", string.Format("{0}", i + 1));
                                // Each part-worth level takes its own consecutive column. For
                                // example, a three-level attribute starting at column 5 uses
                                // columns 5, 6 and 7, and the next parameter starts at 8.
                                textWriter.WriteAttributeString("column", string.Format("{0}", column_cnt++));
                                textWriter.WriteElementString("label", attributeModel[idx][i].Label);
                                textWriter.WriteEndElement();
                            }
                            break;
                        case AttributeCodingMethod.Linear:
                            for (int i = 0; i < attributeModel[idx].Count; i++)
                            {
                                textWriter.WriteStartElement("level");
                                textWriter.WriteAttributeString("number", (i + 1).ToString());
                                textWriter.WriteElementString("label", attributeModel[idx][i].Label);
                                // Linear levels carry a numeric value instead of a column, because
                                // the attribute element already holds the single column.
                                textWriter.WriteElementString("value", attributeModel[idx][i].Value.ToString());
                                textWriter.WriteEndElement();
                            }
                            break;
                        case AttributeCodingMethod.Piecewise:
                        case AttributeCodingMethod.LogLinear:
                            throw new System.Exception("This attribute coding is unsupported at this time.");
                        case AttributeCodingMethod.Excluded:
                            // Excluded attributes list their level labels but take no columns.
                            for (int i = 0; i < attributeModel[idx].Count; i++)
                            {
                                textWriter.WriteStartElement("level");
                                textWriter.WriteAttributeString("number", (i + 1).ToString());
                                textWriter.WriteElementString("label", attributeModel[idx][i].Label);
                                textWriter.WriteEndElement();
                            }
                            break;
                        default:
                            throw new System.Exception("Unknown attribute coding");
                        // User-specified attributes list no levels, only the single column written
                        // above.
                        case AttributeCodingMethod.UserSpecified:
                            break;
                    }

                    textWriter.WriteEndElement();
                }

                //Write interactions
                for (int i = 0; i < attributeModel.Interactions.Count; i++)
                {
                    AttributeInteraction interaction = attributeModel.Interactions[i];

                    int attribute1_NumLevels = 0;
                    int attribute2_NumLevels = 0;
                    // The interaction's number of terms is the product of the two attributes'
                    // counts. Part-worth and piecewise attributes count their levels, while
                    // linear-type attributes count as 1.
                    switch (attributeModel.AttributeCodingMethods[interaction.Attribute1])
                    {
                        case AttributeCodingMethod.Excluded:
                            // Here continue applies to the enclosing for loop, not the switch. An
                            // interaction with an excluded attribute is skipped entirely: no
                            // element is written and no columns are used.
                            continue;
                        case AttributeCodingMethod.PartWorth:
                        case AttributeCodingMethod.Piecewise:
                            attribute1_NumLevels = attributeModel[interaction.Attribute1].Count;
                            break;
                        case AttributeCodingMethod.LogLinear:
                        case AttributeCodingMethod.UserSpecified:
                        case AttributeCodingMethod.Linear:
                            attribute1_NumLevels = 1;
                            break;
                    }

                    switch (attributeModel.AttributeCodingMethods[interaction.Attribute2])
                    {
                        case AttributeCodingMethod.Excluded:
                            continue;
                        case AttributeCodingMethod.PartWorth:
                        case AttributeCodingMethod.Piecewise:
                            attribute2_NumLevels = attributeModel[interaction.Attribute2].Count;
                            break;
                        case AttributeCodingMethod.LogLinear:
                        case AttributeCodingMethod.UserSpecified:
                        case AttributeCodingMethod.Linear:
                            attribute2_NumLevels = 1;
                            break;
                    }

                    textWriter.WriteStartElement("interaction");
                    textWriter.WriteAttributeString("attribute1", string.Format("{0}", interaction.Attribute1 + 1));
                    textWriter.WriteAttributeString("attribute2", string.Format("{0}", interaction.Attribute2 + 1));

                    // The second attribute's level changes fastest. For example, a 3-level by
                    // 2-level part-worth interaction starting at column 10 writes six terms in
                    // columns 10 to 15, in the order (1,1), (1,2), (2,1) and so on.
                    for (int idx1 = 0; idx1 < attribute1_NumLevels; ++idx1)
                    {
                        for (int idx2 = 0; idx2 < attribute2_NumLevels; ++idx2)
                        {
                            textWriter.WriteStartElement("term");
                            textWriter.WriteAttributeString("attribute1Level", string.Format("{0}", idx1 + 1));
                            textWriter.WriteAttributeString("attribute2Level", string.Format("{0}", idx2 + 1));
                            textWriter.WriteAttributeString("column", string.Format("{0}", column_cnt++));
                            textWriter.WriteEndElement();
                        }
                    }

                    textWriter.WriteEndElement();// writing interaction ends here
                }

                // The none parameter takes the column after every attribute and interaction
                // column, so it is always the last parameter column.
                if (containsNoneParameter)
                {
                    textWriter.WriteStartElement("none");
                    textWriter.WriteAttributeString("column", string.Format("{0}", column_cnt++));
                    textWriter.WriteEndElement();
                }

                // Closes utilities.
                textWriter.WriteEndElement();
                // Closes the sawtoothSoftwareLayout root element.
                textWriter.WriteEndElement();
                // WriteEndDocument also closes any element still left open.
                textWriter.WriteEndDocument();
            }
        }
    }
}
