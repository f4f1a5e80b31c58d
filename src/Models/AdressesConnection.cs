/*
 * Row type for an SQLite table of addresses, each with an optional display name; the constructors
 * cover new rows and rows with known ids.
 */
using SQLite;

namespace Dorrano.Models
{
    public class AdressesConnection
    {
        /// <summary>
        /// With AutoIncrement, a row inserted with id 0 gets its key assigned by SQLite.
        /// </summary>
        [PrimaryKey, AutoIncrement]
        public int id { get; set; }
        public string address { get; set; }
        public string addressName { get; set; }

        public AdressesConnection()
        {
        }
        public AdressesConnection(int id, string address)
        {
            this.id = id;
            this.address = address;
        }
        /// <summary>
        /// Leaves id at 0, so this suits new rows whose key the database assigns.
        /// </summary>
        public AdressesConnection(string address, string addressName)
        {
            this.address = address;
            this.addressName = addressName;
        }

        /// <summary>
        /// Reuses the (id, address) constructor, then adds the name.
        /// </summary>
        public AdressesConnection(int id, string address, string addressName): this(id, address)

        {
            this.addressName = addressName;
        }


    }
}
