/*
 * Tests Service and the configuration DAO on databases that already hold tb_Configuration. Through
 * Service, the tests check the licence key round trip, a 130,000-character key, a null entity and
 * an entity saved under another name. Through the DAO that AbstractDAOFactory builds, they check
 * that SaveConfig replaces all rows with a given name, that a failing batch leaves earlier rows
 * intact, and that selecting from a database with no table raises CommonException.
 */
using MySQLManager.DAOs;
using MySQLManager.Entities;
using MySQLManager.Exceptions;
using MySQLManager.Factories;
using MySQLManager.Services;
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace MySQLManager.Tests
{
    public class ServiceTests
    {
        private static IConfigDAO ConfigDAO(ConnectionInfo info)
        {
            // The factory takes a connection string rather than a ConnectionInfo, so
            // Server.ConnectionString converts one into the other.
            return AbstractDAOFactory.getDAOFactory(Server.ConnectionString(info)).createConfigDAO();
        }

        private static ConfigEntity Entry(string name, string value, string description)
        {
            return new ConfigEntity { ConfigurationName = name, ConfigurationValue = value, Description = description };
        }

        [Fact]
        public void LicenseKeyIsSavedReplacedAndReadBackWhole()
        {
            var info = Server.WithConfigurationTable("licence");
            var service = new Service(info);
            // A new table must give an empty string, not null, when no key is stored.
            Assert.Equal("", service.SelectLicenseKey());
            service.InsertLicenseKey("ABC-123");
            Assert.Equal("ABC-123", service.SelectLicenseKey());
            // The test joins 13000 numbers, each padded to ten digits (42 becomes "0000000042"),
            // giving 130,000 characters to show the stored key is not cut short.
            var longKey = string.Concat(Enumerable.Range(0, 13000).Select(i => i.ToString("D10")));
            service.InsertLicenseKey(longKey);
            Assert.Equal(longKey, service.SelectLicenseKey());
            // Pins the row count after two saves, so a save that added a row instead of replacing
            // one would fail here.
            Assert.Equal(3L, Server.Scalar(info, "SELECT COUNT(*) FROM tb_Configuration"));
        }

        [Fact]
        public void LicenseKeyEntityIsStoredUnderItsOwnNameAndNullChangesNothing()
        {
            var info = Server.WithConfigurationTable("entity");
            var service = new Service(info);
            service.InsertLicenseKey("ABC-123");
            // The cast selects the ConfigEntity overload; a null entity must leave the stored key
            // unchanged.
            service.InsertLicenseKey((ConfigEntity)null);
            // An entity with a different name is stored under that name and leaves the licence key
            // alone, as the next asserts show.
            service.InsertLicenseKey(Entry("OtherKey", "XYZ", "Mine"));
            Assert.Equal("ABC-123", service.SelectLicenseKey());
            var saved = Assert.Single(ConfigDAO(info).SelectConfigByName("OtherKey"));
            Assert.Equal(("OtherKey", "XYZ", "Mine"), (saved.ConfigurationName, saved.ConfigurationValue, saved.Description));
        }

        [Fact]
        public void ConfigDAOSavesReplacesAndSelectsEntriesByName()
        {
            var info = Server.WithConfigurationTable("dao");
            var dao = ConfigDAO(info);
            // Both entries with the same name in one batch are kept and get IDs 1 and 2 in list
            // order.
            dao.SaveConfig(new List<ConfigEntity> { Entry("Theme", "dark", "a"), Entry("Theme", "large", "b") });
            dao.SaveConfig(new List<ConfigEntity> { Entry("Lang", "vi", "c") });
            // Saving Lang again replaces the earlier "vi" row, and the empty list on the next line
            // changes nothing.
            dao.SaveConfig(new List<ConfigEntity> { Entry("Lang", "en", "d") });
            dao.SaveConfig(new List<ConfigEntity>());
            Assert.Equal(new[] { "1 Theme dark a", "2 Theme large b" }, dao.SelectConfigByName("Theme").Select(c => c.ConfigurationID + " " + c.ConfigurationName + " " + c.ConfigurationValue + " " + c.Description));
            Assert.Equal("en d", string.Join(";", dao.SelectConfigByName("Lang").Select(c => c.ConfigurationValue + " " + c.Description)));
            // The null name makes the whole batch throw, and the check after it shows the "fr"
            // entry before it was not kept either.
            Assert.Throws<CommonException>(() => dao.SaveConfig(new List<ConfigEntity> { Entry("Lang", "fr", "e"), Entry(null, "x", "f") }));
            Assert.Equal("en d", string.Join(";", dao.SelectConfigByName("Lang").Select(c => c.ConfigurationValue + " " + c.Description)));

            var bare = Server.Info("bare");
            new MySQLCommand().CreateDatabase(bare);
            // The bare database has no tb_Configuration, so the select must fail with
            // CommonException itself, not a raw MySqlException.
            Assert.Throws<CommonException>(() => ConfigDAO(bare).SelectConfigByName("Theme"));
        }
    }
}
