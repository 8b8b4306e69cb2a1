using System.Data;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using DalroVio.Security;
using Xunit;

namespace Armonia.Tests.CoreLibrary
{
    public class SecurityTests
    {
        [Fact]
        public void Signature_VerifiesWithThePublicKey_AndRejectsChangedData()
        {
            using var rsa = RSA.Create(2048);
            var data = Encoding.UTF8.GetBytes("plugin payload");

            var signature = Signature.Generate(rsa.ExportParameters(true), data);
            var publicKey = rsa.ExportParameters(false);

            Assert.True(Signature.Verify(publicKey, data, signature));
            data[0] ^= 1;
            Assert.False(Signature.Verify(publicKey, data, signature));
        }

        [Fact]
        public void AccessManager_AddsEditsAndLogsInAUserWithAnApostropheInTheName()
        {
            var data = new DataSet();
            foreach (var (table, columns) in new[] { ("users", "id name password"), ("users_groups", "iduser idGroup"), ("subjects_roles", "subjectId roleId") })
                foreach (var column in columns.Split(' '))
                    (data.Tables[table] ?? data.Tables.Add(table)).Columns.Add(column, typeof(string));
            var manager = (AccessManager)Activator.CreateInstance(typeof(AccessManager), nonPublic: true);
            typeof(AccessManager).GetField("m_securityData", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(manager, data);

            Assert.True(manager.AddUser("O'Neil", "pw", "operatorsGroupId"));
            Assert.True(manager.EditUser("O'NeilUserId", "O'Neil", "pw2", "engineersGroupId"));
            manager.Login("O'Neil", "pw2");

            Assert.Equal(("O'Neil", "engineersGroupId"), (manager.Username, data.Tables["users_groups"].Rows[0]["idGroup"]));
        }
    }
}
