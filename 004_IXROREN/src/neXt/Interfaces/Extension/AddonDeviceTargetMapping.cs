/*
 * Reads a mapping entry from XML attributes and text, then turns it into a list of input names and
 * a compiled expression. FixUp expands each comma-separated input pattern in In by putting each
 * value from Vals in place of "$". It replaces the "$n" placeholders in MappingExpression with the
 * n-th input with "$" removed, then puts Tag in place of "{TAG}" and compiles the result through
 * EventSystem.
 */
using IXROREN.neXt.Interfaces.Events;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;


namespace IXROREN.neXt.Interfaces.Extension
{
    [Serializable]
    public class AddonDeviceTargetMapping : GenericOptionObject
    {
        [XmlAttribute]
        public string In { get; set; }
        [XmlIgnore]
        public List<string> InputValues { get; private set; }

        [XmlAttribute]
        public string Vals { get; set; }
        /// <summary>
        /// Builds a new list on every read, empty when Vals is null or empty.
        /// </summary>
        public List<string> InputValueDatas { get { if (string.IsNullOrEmpty(Vals)) { return new List<string>(); } else { return new List<string>(this.Vals.Split(',')); } } }

        [XmlText]
        public string MappingExpression { get; set; }
        [XmlIgnore]
        public IDynamicExpression Mapping { get; set; }

        [XmlAttribute]
        public string Tag { get; set; }

        public AddonDeviceTargetMapping() : base() { }

        /// <summary>
        /// InputValues stays null and Mapping unset until this runs.
        /// </summary>
        public void FixUp()
        {
            var indexes = new List<string>();
            if (string.IsNullOrEmpty(this.In))
            {
                InputValues = new List<string>();
            }
            else
            {

                var inputs = In.Split(',');
                var pureVals = this.InputValueDatas;
                var expandedInputs = new List<string>();
                foreach (var input in inputs)
                {
                    // Example: In "a$,b" with Vals "1,2" gives InputValues a1, a2, b, b and
                    // indexes a, b.
                    if (pureVals.Count > 0)
                    {
                        foreach (var value in pureVals)
                        {
                            expandedInputs.Add(input.Replace("$", value));
                        }
                    }
                    else { expandedInputs.Add(input); }
                    // Position i here is what "$i" in MappingExpression becomes.
                    indexes.Add(input.Replace("$", ""));
                }
                InputValues = expandedInputs;
            }
            if (!string.IsNullOrEmpty(MappingExpression))
            {
                // from the last index down, so that $1 is not replaced inside $10
                for (int index = indexes.Count - 1; index >= 0; index--)
                {
                    // MappingExpression is overwritten, so "$0+$1" becomes "a+b" for the example
                    // above.
                    MappingExpression = MappingExpression.Replace("$" + index.ToString(), indexes[index]);
                }
                Mapping = EventSystem.CreateExpression(MappingExpression.Replace("{TAG}", Tag));
            }
        }
    }
}
