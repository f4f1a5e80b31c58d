/*
 * Stores saved addresses in a local SQLite table of AdressesConnection rows. The constructor gets
 * its connection from Xamarin.Forms' DependencyService and creates the table, so the other methods
 * assume the table exists. Each read and write runs inside a lock on one static object, so calls
 * through any instance are serialized.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using SQLite;
using Dorrano.Models;
using System.Collections.ObjectModel;
using System.Linq;

namespace Dorrano.Data
{
    public class AddressDataBaseController
    {
        SQLiteConnection database;
        static object locker = new object();
        public AddressDataBaseController()
        {
            database = DependencyService.Get<ISqliteConnection>().GetConnections();
            // create the tables
            database.CreateTable<AdressesConnection>();

        }

        public ObservableCollection<AdressesConnection> getAlladdress()
        {
            lock (locker)
            {
                // An empty table gives null rather than an empty collection, so callers must check
                // for null.
                if (database.Table<AdressesConnection>().Count() == 0)
                {
                    return null;
                }
                else
                {
                    ObservableCollection<AdressesConnection> static_addresses = new ObservableCollection<AdressesConnection>();
                    List<AdressesConnection> addresses = database.Query<AdressesConnection>("select * from AdressesConnection");
                    foreach (AdressesConnection static_address in addresses)
                    {
                        // Each row is copied into a new object built from its id, address and
                        // addressName.
                        static_addresses.Add(new AdressesConnection(static_address.id,static_address.address,static_address.addressName));
                    }

                    return static_addresses;
                }

            }
        }

        public AdressesConnection GetFirstAddress()
        {
            lock (locker)
            {
                // The count check comes first because First() throws on an empty sequence.
                if (database.Table<AdressesConnection>().Count() == 0)
                {
                    // Table items is empty.
                    return null;
                }
                else
                    return  database.Table<AdressesConnection>().First();
            }
        }

        public int SaveAddress(AdressesConnection adresses,int cond)
        {
            lock (locker)
            {
                // A cond of 1 updates the existing row and returns the object's own id; any other
                // value inserts and returns Insert's result.
                if (cond==1)
                {
                    database.Update(adresses);
                    return adresses.id;
                }
                else
                    return database.Insert(adresses);
            }
        }
        public int deleteadress(int id)
        {
            lock (locker)
            {
                return database.Delete<AdressesConnection>(id);
            }
        }

    }
}
