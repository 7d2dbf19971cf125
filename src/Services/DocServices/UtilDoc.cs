/*
 * Builds a document's folder path from its type's repertoire template. Each {Name.Property}
 * placeholder in that template is filled by reflection, using this object's location or locataire
 * property. getPath stores the ids in the fields first, and those properties then load the entity
 * from its repository on every read. An id of 0 yields an empty entity.
 */
using Locations_api.Models.Document;
using Locations_api.Models.Locataire;
using Locations_api.Models.Location;
using Locations_api.Repositories.DocRepositories;
using Locations_api.Repositories.LocataireRepositories;
using Locations_api.Repositories.LocationRepositories;
using System.Reflection;
using System.Text.RegularExpressions;

namespace Locations_api.Services.DocServices;

public class UtilDoc
{
    private int idlocation;
    private int idlocataire;

    public Location location
    {
        get
        {
            // A new repository is created and queried on each access, so a template with two
            // location placeholders loads the location twice.
            return idlocation == 0
                ? new Location()
                : new LocationRepository().getObject(idlocation);
        }
    }

    public Locataire locataire
    {
        get
        {
            return idlocataire == 0
                ? new Locataire()
                : new LocataireRepository().getObject(idlocataire);
        }
    }

    public string getPath(Doc doc)
    {
        return getPath(doc.idtypdoc, doc.idlocation, doc.idlocataire);
    }

    public string getPath(int idtypdoc, int idlocation, int idlocataire)
    {
        this.idlocation = idlocation;
        this.idlocataire = idlocataire;

        // The loaded TypDoc's repertoire is rewritten in place and returned; the stored row is not
        // updated here.
        TypDoc typeDoc = new TypDocRepository().getObject(idtypdoc);
        //get instances mot dièse dans chaine
        MatchCollection matches = Regex.Matches(typeDoc.repertoire, "\\{(.*?)\\}");
        foreach (var match in matches)
        {
            //à partir de chaque mot dièse
            var class_name = match.ToString().Split(".")[0].Replace("{", "").Replace("}", "");
            var property_name = match.ToString().Split(".")[1].Replace("{", "").Replace("}", "");

            //récupérer la valeur de la propriété de la classe
            object object_class_instance = GetType().InvokeMember("get_" + class_name,
                BindingFlags.Instance | BindingFlags.Public | BindingFlags.InvokeMethod
                , null, this, null);
            var value = object_class_instance.GetType().InvokeMember(property_name,
                BindingFlags.GetProperty
                | BindingFlags.Instance | BindingFlags.Public,
                null, object_class_instance, null);

            // A DateTime value becomes eight digits in yyyyMMdd form, a null value becomes an
            // empty string, and any other value uses ToString.
            if (value != null && value.GetType() == typeof(DateTime))
            {
                string strDate = ((DateTime)value).ToString("yyyyMMdd");
                // Replace changes every occurrence of the placeholder text, so a repeated
                // placeholder is filled by the first pass.
                typeDoc.repertoire = typeDoc.repertoire.Replace(match.ToString(), strDate);
            }
            else
            {
                typeDoc.repertoire =
                    typeDoc.repertoire.Replace(match.ToString(), (value != null ? value.ToString() : ""));
            }
        }

        return typeDoc.repertoire;
    }
}
