/*
 * Runs SQL against MariaDB through MySqlConnector, opening a fresh connection for each statement
 * with the connection string kept on the static MyDb. addParameter, map and where all gather
 * parameters into one dictionary. run binds every entry to the next statement and then empties the
 * dictionary, so callers must bind right before the one statement that needs the values. Result
 * rows become new objects by matching column names to writable properties.
 */
using System.Globalization;
using System.Reflection;
using MySqlConnector;

namespace Locations_api.Shared;

/// <summary>
/// Holds the connection string that Program hands over at start.
/// </summary>
public static class MyDb
{
    public static string? ConnectionString { get; set; }
}

/// <summary>
/// Runs SQL against MariaDB. Parameters added with addParameter or map bind the next statement
/// only: they are cleared once it has run.
/// </summary>
public class MyDb<T> where T : new()
{
    private readonly Dictionary<string, object?> parameters = new(StringComparer.OrdinalIgnoreCase);

    public MyDb()
    {
    }

    public void addParameter(string name, object? value)
    {
        // A null value becomes DBNull.Value, so the driver sends SQL NULL.
        parameters[name.TrimStart('@', '?')] = value ?? DBNull.Value;
    }

    /// <summary>
    /// Binds every public property of the object as @name.
    /// </summary>
    public void map(object obj)
    {
        foreach (var property in obj.GetType().GetProperties())
        {
            addParameter(property.Name, property.GetValue(obj));
        }
    }

    public static string tableName(Type type)
    {
        return type.Name.ToUpperInvariant();
    }

    /// <summary>
    /// The SQL condition of a filter: `col = @col` for each property whose value is not its type's
    /// default (null, 0, DateTime.MinValue), with the values bound as parameters.
    /// </summary>
    public string where(T? filter)
    {
        var conditions = new List<string>();
        // A null filter yields no conditions, so getList and delete(T) then cover the whole table.
        foreach (var property in filter == null ? Array.Empty<PropertyInfo>() : typeof(T).GetProperties())
        {
            var value = property.GetValue(filter);
            // A property at its type's default, such as an int of 0 or a false bool, adds no
            // condition; an int property Idlocation of 5 adds "`IDLOCATION` = @Idlocation".
            if (value != null && !(property.PropertyType.IsValueType && value.Equals(Activator.CreateInstance(property.PropertyType))))
            {
                addParameter(property.Name, value);
                conditions.Add("`" + property.Name.ToUpperInvariant() + "` = @" + property.Name);
            }
        }
        return conditions.Count == 0 ? "" : " WHERE " + string.Join(" AND ", conditions);
    }

    public List<T> getList(T? filter)
    {
        return getList<T>("SELECT * FROM `" + tableName(typeof(T)) + "`" + where(filter));
    }

    public List<U> getList<U>(string sql) where U : new()
    {
        return run(sql, command =>
        {
            var list = new List<U>();
            using var reader = command.ExecuteReader();
            // Writable properties are keyed by name without regard to case; when two names differ
            // only by case, the first one listed wins.
            var properties = typeof(U).GetProperties().Where(p => p.CanWrite)
                .GroupBy(p => p.Name, StringComparer.OrdinalIgnoreCase)
                .ToDictionary(g => g.Key, g => g.First(), StringComparer.OrdinalIgnoreCase);
            while (reader.Read())
            {
                var item = new U();
                for (int i = 0; i < reader.FieldCount; i++)
                {
                    // A NULL column, or a column with no matching property, leaves that property
                    // of the new object at its initial value.
                    if (reader.IsDBNull(i) || !properties.TryGetValue(reader.GetName(i), out var property))
                    {
                        continue;
                    }
                    // Nullable types are unwrapped because Convert.ChangeType cannot convert to
                    // Nullable<T>; a DECIMAL read into a decimal? property is converted to
                    // decimal.
                    var type = Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType;
                    property.SetValue(item, Convert.ChangeType(reader.GetValue(i), type, CultureInfo.InvariantCulture));
                }
                list.Add(item);
            }
            return list;
        });
    }

    public U? getObject<U>(string sql) where U : new()
    {
        return getList<U>(sql).FirstOrDefault();
    }

    public string? getScalar(string sql)
    {
        return getScalarList(sql).FirstOrDefault();
    }

    public List<string> getScalarList(string sql)
    {
        return run(sql, command =>
        {
            var list = new List<string>();
            using var reader = command.ExecuteReader();
            while (reader.Read())
            {
                // Each row's first column is formatted in the current culture.
                list.Add(Convert.ToString(reader.GetValue(0), CultureInfo.CurrentCulture) ?? "");
            }
            return list;
        });
    }

    public void runSQL(string sql)
    {
        run(sql, command => command.ExecuteNonQuery());
    }

    /// <summary>
    /// Runs a statement and answers the id that it generated, or 0.
    /// </summary>
    public long runInsert(string sql)
    {
        return run(sql, command =>
        {
            command.ExecuteNonQuery();
            return command.LastInsertedId;
        });
    }

    public int getAutoincrement(string table)
    {
        addParameter("@table", table);
        // Binds @table and reads the value that the table's next insert would take; int.Parse
        // throws when no row comes back.
        return int.Parse(getScalar(" SELECT AUTO_INCREMENT FROM information_schema.TABLES WHERE TABLE_SCHEMA = DATABASE() AND TABLE_NAME = @table ")!);
    }

    public int seq_next(string sequence)
    {
        return int.Parse(getScalar(" SELECT NEXTVAL(`" + sequence + "`) ")!);
    }

    public string getSequenceTableName(int from, int to)
    {
        // For example, 1 and 12 give "seq_1_to_12".
        return "seq_" + from + "_to_" + to;
    }

    private R run<R>(string sql, Func<MySqlCommand, R> action)
    {
        try
        {
            // Opens a new connection on each call, so nothing stays open between statements.
            using var connection = new MySqlConnection(MyDb.ConnectionString);
            connection.Open();
            using var command = new MySqlCommand(sql, connection);
            foreach (var parameter in parameters)
            {
                command.Parameters.AddWithValue("@" + parameter.Key, parameter.Value);
            }
            return action(command);
        }
        finally
        {
            // Clearing in finally drops the parameters even when the statement throws, so they
            // never carry into the next call.
            parameters.Clear();
        }
    }
}
