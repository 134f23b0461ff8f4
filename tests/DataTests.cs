/*
 * Checks that a remote load that fails throws DataLoadFromRemoteServerException and leaves the
 * store's earlier data in place. The load can fail because nothing listens at the server address,
 * or because the served satellites file holds null.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using ALTELIN.DataBase;
using Xunit;
using static ALTELIN.Tests.Congress;

namespace ALTELIN.Tests
{
    public class DataTests
    {
        public DataTests()
        {
            Ready().Wait();
        }

        [Fact]
        public async Task AFailedLoadThrowsAndKeepsTheStoredData()
        {
            var address = UCC.ServerAddress;
            // FreePort hands back a port that was free a moment ago, so the load finds nothing
            // listening. The finally puts the address back so later tests reach the server again.
            UCC.ServerAddress = new Uri("http://127.0.0.1:" + FreePort() + "/");
            try
            {
                await Assert.ThrowsAsync<DataLoadFromRemoteServerException>(UCC.INSTANCE.LoadProgramFromRemoteDB);
            }
            finally
            {
                UCC.ServerAddress = address;
            }
            Assert.True(UCC.INSTANCE.DataIsPresent());

            string satellites = Path.Combine(ServerData, "satellites.json");
            string served = File.ReadAllText(satellites);
            File.WriteAllText(satellites, "null");
            try
            {
                await Assert.ThrowsAsync<DataLoadFromRemoteServerException>(UCC.INSTANCE.LoadSatelliteFromRemoteDB);
            }
            finally
            {
                File.WriteAllText(satellites, served);
            }
            // Three is the satellite count of the served data, so the earlier load's satellites
            // are still stored.
            Assert.Equal(3, (await UCC.INSTANCE.GetSatellites()).Count);
        }
    }
}
