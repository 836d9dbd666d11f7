/*
 * Tests the REST client AssetRestfulAPI against an ApiServer on a loopback port from FreePort, and
 * tests loading of zip bundles that WriteBundle writes into ServerExtensionDataPath. The requests
 * travel over real sockets, so Until keeps running game frames with short sleeps until the server
 * has recorded the request or the log shows the failure. Api points the startup object at an
 * address. A fresh port with nothing listening serves as an unreachable server. The loader finds
 * bundles through a manifest bundle named "Android" that maps each bundle name to its list of
 * dependencies.
 */
using System;
using System.Collections;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using BundleHotFix;
using PathologicalGames;
using UnityEngine;
using Xunit;

namespace GameTests
{
    // The game's server (the stand-in, on a free loopback port) and downloaded bundles (made in the test's save folder).
    public class ServerTests
    {
        static int FreePort()
        {
            // Binding to port 0 lets the system pick an unused port, which is read back from
            // LocalEndpoint. The listener is then stopped so that the caller can bind the port.
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        // The startup object AssetRestfulAPI, pointed at the address.
        static AssetRestfulAPI Api(string address)
        {
            // GameObject.Find only finds active objects, so the startup object must be active when
            // this is called.
            AssetRestfulAPI api = GameObject.Find("AssetRestfulAPI").GetComponent<AssetRestfulAPI>();
            api.apiServerAddr = address;
            return api;
        }

        // Runs frames until done (the requests go over real sockets), for at most 10 s.
        static void Until(Game game, Func<bool> done)
        {
            // Each pass sleeps 25 ms of real time so the socket work can progress, then advances
            // the game 0.1 s so its callbacks run.
            for (int i = 0; i < 400 && !done(); i++)
            {
                Thread.Sleep(25);
                game.Run("wait 0.1");
            }
            // A condition still false after 400 passes fails the test here instead of returning
            // quietly.
            Assert.True(done());
        }

        // A bundle in ServerExtensionDataPath: entries as path, text, path, text...
        static void WriteBundle(string bundleName, params string[] entries)
        {
            Directory.CreateDirectory(AssetBundleFilePath.ServerExtensionDataPath);
            using (ZipArchive zip = ZipFile.Open(AssetBundleFilePath.ServerExtensionDataPath + bundleName, ZipArchiveMode.Create))
            {
                // The entries must come in pairs; an odd count reads past the end of entries.
                for (int i = 0; i < entries.Length; i += 2)
                {
                    // Disposing the writer closes the entry before the next CreateEntry, because a
                    // zip in Create mode keeps only one entry open at a time.
                    using (StreamWriter writer = new StreamWriter(zip.CreateEntry(entries[i]).Open()))
                    {
                        writer.Write(entries[i + 1]);
                    }
                }
            }
        }

        [Fact]
        public void EachEnableSendsTheWholeSaveWithTheDeviceId()
        {
            using (ApiServer server = new ApiServer(FreePort(), false))
            using (Game game = new Game().Boot())
            {
                AssetRestfulAPI api = Api(server.Address);
                // Turning the object off and on makes it enable again, now with the test server's
                // address set.
                api.gameObject.SetActive(false);
                api.gameObject.SetActive(true);

                Until(game, () => server.PlayerData != null);
                Assert.Equal(SystemInfo.deviceUniqueIdentifier, server.PlayerData["uniID"]);
                // The save is compared as the whole string from GetStringData.
                Assert.Equal(PlayerData.Instance.GetStringData(), server.PlayerData["playerData"]);
                Assert.Equal(0, game.Errors);
            }
        }

        [Fact]
        public void SendVersionInfoDeliversTheResourceVersion()
        {
            using (ApiServer server = new ApiServer(FreePort(), false))
            using (Game game = new Game().Boot())
            {
                Api(server.Address).SendVersionInfo();

                Until(game, () => server.VersionInfo != null);
                Assert.Equal(ResVersionData.Instance.GetResVerCode().ToString(), server.VersionInfo["resVerCode"]);
                Assert.Equal(ResVersionData.Instance.GetResVerName(), server.VersionInfo["resVerName"]);
            }
        }

        [Fact]
        public void TheChannelPromiseFollowsTheServerAndIsOnInTestMode()
        {
            using (ApiServer server = new ApiServer(FreePort(), false))
            using (Game game = new Game().Boot())
            {
                AssetRestfulAPI api = Api(server.Address);
                // Each check starts IECheckChannelPromise through Checked, runs frames until it
                // has finished, and returns the flag it set.
                Func<bool> check = () =>
                {
                    bool done = false;
                    api.StartCoroutine(Checked(api, () => done = true));
                    Until(game, () => done);
                    return api.isTurnOnBundleUpdate;
                };

                // Trace: the server off gives false; the server on gives true; test mode on with
                // the server off gives true; test mode at an address with nothing listening still
                // gives true.
                Assert.False(check());
                server.IsEnable = true;
                Assert.True(check());
                server.IsEnable = false;
                api.isTestModel = true;
                Assert.True(check());
                api.apiServerAddr = "http://127.0.0.1:" + FreePort() + "/";
                Assert.True(check());
                Assert.Equal(0, game.Errors);
            }
        }

        /// <summary>
        /// StartCoroutine gives no completion callback, so the nested coroutine is yielded on and
        /// done runs only after it ends.
        /// </summary>
        static IEnumerator Checked(AssetRestfulAPI api, Action done)
        {
            yield return api.StartCoroutine(api.IECheckChannelPromise());
            done();
        }

        [Fact]
        public void WithNoServerTheGameStartsAndTheFailedRequestIsLogged()
        {
            TextWriter stderr = Console.Error;
            StringWriter log = new StringWriter();
            // Standard error is captured because the failed request is only seen in the log.
            Console.SetError(log);
            try
            {
                using (Game game = new Game().Boot())
                {
                    string address = "http://127.0.0.1:" + FreePort() + "/";
                    Api(address).SendPlayerData();

                    // The failure line is the full request address followed by
                    // "playerDataContorl/setData failed".
                    Until(game, () => log.ToString().Contains(address + "playerDataContorl/setData failed"));
                    // The main panel is still shown after the failure, so a failed send does not
                    // stop the game.
                    Assert.Contains("panel: MaininterfacePanel", game.Run("show"));
                    Assert.Equal(0, game.Errors);
                }
            }
            finally
            {
                // Restoring the writer in finally keeps later tests from writing into this
                // StringWriter, even when an assert throws.
                Console.SetError(stderr);
            }
        }

        [Fact]
        public void AConfigTableInTheConfigBundleIsReadBeforeResources()
        {
            using (Game game = new Game().Boot())
            {
                // The manifest lists configdata.normal with no dependencies, so the table bundle
                // is found through it.
                WriteBundle("Android", "AssetBundleManifest", "{\"configdata.normal\":[]}");
                WriteBundle("configdata.normal", "assets/config/ModelData.json", "{\"1\":{\"PrefabName\":\"Bundled\"}}");

                ModelData models = new ModelData();

                Assert.Equal(1, models.GetDataRow());
                // A single row whose PrefabName is "Bundled" shows that the table came from the
                // bundle and not from Resources.
                Assert.Equal("Bundled", models.GetProperty("PrefabName", 1));
            }
        }

        [Fact]
        public void ABundledPrefabReplacesThePoolsPrefabOfItsName()
        {
            // Boot comes only after the bundles are written, so the pools are built while the
            // bundle is already on disk.
            using (Game game = new Game())
            {
                WriteBundle("Android", "AssetBundleManifest", "{\"itempool.normal\":[]}");
                WriteBundle("itempool.normal", "assets/prefabs/Coin.prefab", "{\"name\":\"Coin\",\"children\":[{\"name\":\"Bundled\"}]}");
                game.Boot();

                Transform coin = PoolManager.Pools["ItemPool"].Spawn("Coin");

                // The bundled child "Bundled" shows that the spawned Coin came from the bundle's
                // prefab.
                Assert.NotNull(coin.Find("Bundled"));
                Assert.Equal(0, game.Errors);
            }
        }

        [Fact]
        public void LoadTestInstantiatesTheCubeFromItsBundle()
        {
            using (Game game = new Game().Boot())
            {
                WriteBundle("Android", "AssetBundleManifest", "{\"cube\":[]}");
                WriteBundle("cube", "assets/prefabs/Cube.prefab", "{\"name\":\"Cube\"}");

                new GameObject("LoadTest").AddComponent<LoadTest>();
                // One 0.1 s frame is enough for LoadTest to load the bundle and instantiate the
                // cube.
                game.Run("wait 0.1");

                Assert.NotNull(GameObject.Find("Cube(Clone)"));
                Assert.Equal(0, game.Errors);
            }
        }

        [Fact]
        public void ABundleUnloadedWithItsDependenciesLoadsAgainFromItsFile()
        {
            using (Game game = new Game().Boot())
            {
                // cube depends on shared, so the unload with dependencies has two bundles to
                // release.
                WriteBundle("Android", "AssetBundleManifest", "{\"cube\":[\"shared\"],\"shared\":[]}");
                WriteBundle("shared", "assets/prefabs/Shared.prefab", "{\"name\":\"Shared\"}");
                WriteBundle("cube", "assets/prefabs/Cube.prefab", "{\"name\":\"Cube\"}");
                Assert.Equal(new[] { "cube" }, ResourcesManager.Instance.GetAllPrefabNameInBundle("cube"));

                ResourcesManager.Instance.UnLoadWithDependen("cube");

                // Both names still come back after the unload, which shows each bundle is read
                // again from its file.
                Assert.Equal(new[] { "cube" }, ResourcesManager.Instance.GetAllPrefabNameInBundle("cube"));
                Assert.Equal(new[] { "shared" }, ResourcesManager.Instance.GetAllPrefabNameInBundle("shared"));
            }
        }
    }
}
