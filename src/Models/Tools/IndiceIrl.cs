/*
 * Holds one quarterly index value and builds it from the attributes of the first node of an
 * XmlNodeList.
 */
using System;
using System.Xml;

namespace Locations_api.Models.Tools {
    public class IndiceIrl {
        public string annee { get; set; }
        public int trimestre { get; set; }
        public string libelle { get; set; }
        public decimal indice { get; set; }

        public IndiceIrl Parse(XmlNodeList xmlNodes) {
            XmlAttributeCollection attributes = xmlNodes[0].Attributes;
            String[] rang = { "", "er", "ème", "ème", "ème" };
            // A TIME_PERIOD shaped like 2023-Q2 gives annee "2023", trimestre 2 (the character at
            // index 6) and libelle "2ème trimestre 2023", while quarter 1 gives "1er"; OBS_VALUE
            // has '.' turned into ',' before decimal.Parse, which reads it with the current
            // culture.
            return new IndiceIrl {
                annee = attributes.GetNamedItem("TIME_PERIOD").InnerText.Substring(0, 4),
                trimestre = short.Parse(attributes.GetNamedItem("TIME_PERIOD").InnerText.Substring(6, 1)),
                indice = decimal.Parse(attributes.GetNamedItem("OBS_VALUE").InnerText.Replace(".", ",")),
                libelle = short.Parse(attributes.GetNamedItem("TIME_PERIOD").InnerText.Substring(6, 1)).ToString() + rang[short.Parse(attributes.GetNamedItem("TIME_PERIOD").InnerText.Substring(6, 1))] + " trimestre " + attributes.GetNamedItem("TIME_PERIOD").InnerText.Substring(0, 4)
            };
        }

    }

}
