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
        public List<string> InputValueDatas { get { if (string.IsNullOrEmpty(Vals)) { return new List<string>(); } else { return new List<string>(this.Vals.Split(',')); } } }

        [XmlText]
        public string MappingExpression { get; set; }
        [XmlIgnore]
        public IDynamicExpression Mapping { get; set; }

        [XmlAttribute]
        public string Tag { get; set; }

        public AddonDeviceTargetMapping() : base() { }

        public void FixUp()
        {
            var Indexes = new List<string>();
            if (string.IsNullOrEmpty(this.In))
            {
                InputValues = new List<string>();
            }
            else
            {

                var InsTemp = In.Split(',');
                var pureVals = this.InputValueDatas;
                var intempFin = new List<string>();
                foreach (var InTemp in InsTemp)
                {
                    if (pureVals.Count > 0)
                    {
                        foreach (var PV in pureVals)
                        {
                            intempFin.Add(InTemp.Replace("$", PV));
                        }
                    }
                    else { intempFin.Add(InTemp); }
                    Indexes.Add(InTemp.Replace("$", ""));
                }
                InputValues = intempFin;
            }
            if (!string.IsNullOrEmpty(MappingExpression))
            {
                // from the last index down, so that $1 is not replaced inside $10
                for (int index = Indexes.Count - 1; index >= 0; index--)
                {
                    MappingExpression = MappingExpression.Replace("$" + index.ToString(), Indexes[index]);
                }
                Mapping = EventSystem.CreateExpression(MappingExpression.Replace("{TAG}", Tag));
            }
        }
    }
}
