/*
 * Runs GetLicenseBL against a licence web service. The online class shares one LicenceService.exe
 * process, which is started under mono on the port of GblVal.WebServiceBaseUrl() and killed once
 * that class is done. The offline class runs without that process and expects the missing
 * connection to be reported. The online tests cover the status queries, an auth-code round trip
 * whose returned key must fail BrandLicense validation and whose save answer is "false", and
 * GetDummyKey's logging and completion flag.
 */
using System;
using System.Diagnostics;
using System.IO;
using VVSDirectUI;
using Xunit;

namespace Security.Tests
{
    /// <summary>The licence-service stand-in, on the address that the test App.config names.</summary>
    public sealed class LicenceServiceFixture : IDisposable
    {
        private readonly Process service;

        public LicenceServiceFixture()
        {
            string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "LicenceService.exe");
            // The only argument is the port of the configured base URL, so the process listens
            // where GetLicenseBL will call. Standard output is redirected so the next line can
            // wait on it.
            service = Process.Start(new ProcessStartInfo("mono", "\"" + exe + "\" " + new Uri(GblVal.WebServiceBaseUrl()).Port) { UseShellExecute = false, RedirectStandardOutput = true });
            // Blocks until the process prints its first line, so no test calls the service before
            // it is listening.
            service.StandardOutput.ReadLine();
        }

        public void Dispose()
        {
            // Kill comes before Dispose because Dispose only frees the handle and would leave the
            // process running.
            service.Kill();
            service.Dispose();
        }
    }

    /// <summary>
    /// The Online trait lets a run leave these tests out where the service process cannot be
    /// started.
    /// </summary>
    [Trait("Category", "Online")]
    public class GetLicenseBLOnlineTests : IClassFixture<LicenceServiceFixture>
    {
        private const string Serial = "F273-AC7A-4BD7-4690-932F";

        [Fact]
        public void Status_queries_bring_the_service_answers_back()
        {
            GetLicenseBL bl = new GetLicenseBL();
            Assert.True(bl.IsAddressAvailable());
            Assert.Equal("0", bl.gettotaldays(Serial));
            Assert.Equal("0", bl.getisactive(Serial));
            Assert.Equal(Serial, bl.getUpgradedSerialKey(Serial));
        }

        [Fact]
        public void A_refused_auth_code_is_no_licence_and_is_not_saved()
        {
            GetLicenseBL bl = new GetLicenseBL();
            Assert.True(bl.GetAuthCode("Berg VVS AB", "anna@berg.example", "08-123", "Storgatan 1", "AutoCAD 2021", "Anna Berg", "overlayblk", Serial, "02FC00000001"));
            Assert.Contains(Serial, bl.ProductKey);
            Assert.False(new BrandLicense().ValidateLicense("Anna Berg", Serial, bl.ProductKey));
            Assert.True(bl.SaveAuthCode("Berg VVS AB", "anna@berg.example", "08-123", "Storgatan 1", "AutoCAD 2021", "Anna Berg", "overlayblk", Serial, "02FC00000001", bl.ProductKey));
            Assert.Equal("false", bl.SaveAuthCodeResult);
        }

        [Fact]
        public void GetDummyKey_logs_the_answer_and_completes()
        {
            string log = Path.Combine(GblVal.AppPath, "IxdeRoVVS.log");
            // Deleting the log first makes the Contains check below see only what this GetDummyKey
            // call wrote.
            File.Delete(log);
            // Reset so that the assertion proves this call set the flag, not an earlier test.
            GblVal.ThreadCompleted = false;
            new GetLicenseBL().GetDummyKey();
            Assert.True(GblVal.ThreadCompleted);
            Assert.Contains("Result : <string", File.ReadAllText(log));
        }
    }

    public class GetLicenseBLOfflineTests
    {
        [Fact]
        public void Auth_code_needs_an_internet_connection()
        {
            GetLicenseBL bl = new GetLicenseBL();
            // No fixture is used here, so GetAuthCode is expected to return false and leave the
            // no-connection message in ErrorLog.
            Assert.False(bl.GetAuthCode("Berg VVS AB", "anna@berg.example", "08-123", "Storgatan 1", "AutoCAD 2021", "Anna Berg", "overlayblk", "F273-AC7A-4BD7-4690-932F", "02FC00000001"));
            Assert.Equal("Datorn saknar internet anslutning.", bl.ErrorLog);
        }
    }
}
