/*
 * Builds MariaDB statements for one model type from its public properties by reflection and runs
 * them through the MyDb<T> that each repository owns. Each method that binds a parameter does so
 * just before its single statement, because MyDb clears the parameters after every run. Inserts
 * come in three forms: a plain insert, an upsert on a duplicate key, and an upsert that first
 * draws the table's next AUTO_INCREMENT value for a missing key.
 */
using System.Reflection;

namespace Locations_api.Shared;

/// <summary>
/// Data access of one model: its table is the class name in capitals, its columns the property
/// names, its key the first property.
/// </summary>
public class BaseRepository<T> where T : new()
{
    protected MyDb<T> myDbT;

    public BaseRepository()
    {
        myDbT = new MyDb<T>();
    }

    private static string table => MyDb<T>.tableName(typeof(T));

    /// <summary>
    /// The key is whichever property reflection lists first, so the model's property order decides
    /// which column getObject, delete and the upserts treat as the key.
    /// </summary>
    private static PropertyInfo key => typeof(T).GetProperties()[0];

    public List<T> getList(T? filter)
    {
        return myDbT.getList(filter);
    }

    public T? getObject(int id)
    {
        myDbT.addParameter("@id", id);
        return myDbT.getObject<T>("SELECT * FROM `" + table + "` WHERE `" + key.Name.ToUpperInvariant() + "` = @id");
    }

    public T save(T obj)
    {
        return insert(obj, "");
    }

    public T saveOrUpdate(T obj)
    {
        // Every column except the key is overwritten with the value just offered, for example
        // "`LIBELLE` = VALUES(`LIBELLE`)", so an existing row takes all of the new values.
        var others = typeof(T).GetProperties().Skip(1)
            .Select(p => "`" + p.Name.ToUpperInvariant() + "` = VALUES(`" + p.Name.ToUpperInvariant() + "`)");
        return insert(obj, " ON DUPLICATE KEY UPDATE " + string.Join(", ", others));
    }

    public T saveWithSequenceOrUpdate(T obj)
    {
        if (hasNoKey(obj))
        {
            // The id is read before the insert, so the upsert writes it explicitly, and a numeric
            // key of 0 is replaced by the table's next AUTO_INCREMENT value.
            key.SetValue(obj, Convert.ChangeType(myDbT.getAutoincrement(table), key.PropertyType));
        }
        return saveOrUpdate(obj);
    }

    public void delete(int id)
    {
        myDbT.addParameter("@id", id);
        myDbT.runSQL("DELETE FROM `" + table + "` WHERE `" + key.Name.ToUpperInvariant() + "` = @id");
    }

    public void delete(T filter)
    {
        myDbT.runSQL("DELETE FROM `" + table + "`" + myDbT.where(filter));
    }

    /// <summary>
    /// Inserts every property; a numeric key of 0 takes the generated id.
    /// </summary>
    private T insert(T obj, string onDuplicate)
    {
        var properties = typeof(T).GetProperties();
        myDbT.map(obj!);
        long id = myDbT.runInsert("INSERT INTO `" + table + "` ("
            + string.Join(", ", properties.Select(p => "`" + p.Name.ToUpperInvariant() + "`")) + ") VALUES ("
            + string.Join(", ", properties.Select(p => "@" + p.Name)) + ")" + onDuplicate);
        if (hasNoKey(obj))
        {
            key.SetValue(obj, Convert.ChangeType(id, key.PropertyType));
        }
        return obj;
    }

    private static bool hasNoKey(T obj)
    {
        // A string key never counts as missing; a numeric key counts as missing only when it is 0.
        return key.PropertyType != typeof(string) && Convert.ToInt64(key.GetValue(obj)) == 0;
    }
}
