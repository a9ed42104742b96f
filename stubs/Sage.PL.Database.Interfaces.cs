// Stand-in for the host's database connection contracts (Sage.PL.Database.Interfaces): the
// connection string of the company database, read from the FK_DB_CONNECTION setting.
using System;

namespace Sage.PL.Database.Interfaces
{
    public interface IConnectionStringProvider
    {
        string GetConnectionString();
    }

    public class ConnectionStringProvider : IConnectionStringProvider
    {
        public string GetConnectionString()
        {
            return Environment.GetEnvironmentVariable("FK_DB_CONNECTION") ?? "Data Source=fk.db";
        }
    }
}
