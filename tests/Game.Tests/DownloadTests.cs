/*
 * Exercises the game's download code end to end against a real HTTP listener on the loopback
 * address: each Server owns a port, a table of served files, a log of requested paths and a gate
 * that can hold responses back. Promo tests write a settings file into DataFolder that points the
 * game at such a server, build a banner with PromoBanner, and run frames until the downloaded
 * texture shows or the loader goes away. WWWLoading tests call DownloadObject and DownloadBytes
 * directly and check what their callbacks receive. Pack tests boot to the start menu with
 * BootAtPack, reach the game's DownloadPack entry points by reflection through LoadPack, and read
 * the callback's arguments afterwards. The notification and Android bridge tests need no server.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq.Expressions;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using CustomPromotion;
using EscapeEngine;
using EscapeEngine.UILogic;
using NotificationScripts;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Pack bundles, the promotion banner, WWWLoading, notifications and the Android bridge. What
    /// the game fetches over http is served from this machine by a Server.
    /// </summary>
    public class DownloadTests : GameTest
    {
        private const string StoreLink = "market://details?id=com.example.nextgame";
        /// <summary>
        /// Both types are looked up by name in the assembly that holds WWWLoading and are used only
        /// through reflection in LoadPack.
        /// </summary>
        private static readonly Type DownloadPackType = typeof(WWWLoading).Assembly.GetType("DownloadPack");
        private static readonly Type PackComponentType = typeof(WWWLoading).Assembly.GetType("DownloadPackComponent");

        /// <summary>
        /// An http server on 127.0.0.1 serving Files by path (404 otherwise); a request waits while
        /// Gate is reset.
        /// </summary>
        private sealed class Server : IDisposable
        {
            private readonly HttpListener listener = new HttpListener();
            public readonly Dictionary<string, byte[]> Files = new Dictionary<string, byte[]>();
            public readonly List<string> Requests = new List<string>();
            /// <summary>
            /// Starts set, so answers go out at once; after Reset, each request waits in Answer
            /// until Set is called or 10 s of real time pass, and is then answered normally.
            /// </summary>
            public readonly ManualResetEventSlim Gate = new ManualResetEventSlim(true);
            public readonly string Root;

            public Server()
            {
                // Binding a TcpListener to port 0 lets the operating system pick a free port; the
                // probe is stopped at once so the HttpListener can take that port for Root.
                TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                Root = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
                probe.Stop();
                listener.Prefixes.Add(Root);
                listener.Start();
                // Accepts requests in the background for the server's lifetime; GetContextAsync
                // fails once Dispose closes the listener, which ends the loop. Each request is
                // answered on its own task, so a request held at the gate does not delay the
                // others.
                Task.Run(async () =>
                {
                    while (true)
                    {
                        HttpListenerContext context;
                        try { context = await listener.GetContextAsync(); }
                        catch (Exception) { return; }
                        Task.Run(() => Answer(context));
                    }
                });
            }

            private void Answer(HttpListenerContext context)
            {
                // The path is logged before the gate wait, so a held request already shows in
                // Requests; the lock is needed because several answers can run at once.
                lock (Requests) Requests.Add(context.Request.Url.AbsolutePath);
                Gate.Wait(10000);
                byte[] body;
                // Any exception while writing or closing the response is swallowed, which ends
                // that request quietly instead of faulting its task.
                try
                {
                    if (Files.TryGetValue(context.Request.Url.AbsolutePath, out body))
                    {
                        context.Response.OutputStream.Write(body, 0, body.Length);
                    }
                    else
                    {
                        // A path missing from Files gets a 404 with no body.
                        context.Response.StatusCode = 404;
                    }
                    context.Response.Close();
                }
                catch (Exception) { }
            }

            public void Dispose()
            {
                // The gate is opened before the listener closes, so answers held at it stop
                // waiting instead of running out their 10 s.
                Gate.Set();
                listener.Close();
            }
        }

        /// <summary>
        /// Runs frames, letting real time pass for the background loads, until done or 10 s.
        /// </summary>
        private static byte[] Png(int width, int height)
        {
            byte[] png = { 0x89, (byte)'P', (byte)'N', (byte)'G', 13, 10, 26, 10, 0, 0, 0, 13, (byte)'I', (byte)'H', (byte)'D', (byte)'R', 0, 0, 0, 0, 0, 0, 0, 0, 8, 6, 0, 0, 0 };
            // Only the dimensions vary: each is written big-endian into four bytes, width at
            // offset 16 and height at 20, so Png(200, 100) has 0, 0, 0, 200 at bytes 16 to 19 and
            // 0, 0, 0, 100 at bytes 20 to 23.
            BitConverter.GetBytes(IPAddress.HostToNetworkOrder(width)).CopyTo(png, 16);
            BitConverter.GetBytes(IPAddress.HostToNetworkOrder(height)).CopyTo(png, 20);
            return png;
        }

        /// <summary>
        /// A server with the promo XML and its 200 x 100 banner; the saved CustomPromotionSettings
        /// point the game at it.
        /// </summary>
        private static Server PromoServer()
        {
            Server server = new Server();
            // The banner address points back at this same server, so /banner.png is asked for only
            // after promo.xml has been read; the timeout test relies on that.
            server.Files["/promo.xml"] = System.Text.Encoding.UTF8.GetBytes("<Parameters mangFeat_txt=\"Next game\" mangFeat_img=\"" + server.Root + "banner.png\" mangFeat_link_and=\"" + StoreLink + "\" />");
            server.Files["/banner.png"] = Png(200, 100);
            // Only the android address is filled in, so the served-banner test can pass only if
            // the game reads that attribute.
            Directory.CreateDirectory(Path.Combine(DataFolder, "ApplicationSettings"));
            File.WriteAllText(Path.Combine(DataFolder, "ApplicationSettings", "CustomPromotionSettings.xml"),
                "<CustomPromotionSettings xmlurl=\"\" xmlserverandroidurl=\"" + server.Root + "promo.xml\" xmlserveriosurl=\"\" />");
            return server;
        }

        /// <summary>
        /// The main menu's banner, or the more-games menu's banner with its menu; the returned
        /// action is the tap on the banner or on the menu's Download button.
        /// </summary>
        private static UITexture PromoBanner(bool moreGames, out Action tap)
        {
            UITexture banner = Make("Banner", null, typeof(UITexture)).GetComponent<UITexture>();
            // The height follows the width and the texture's aspect: once the 200 x 100 banner
            // arrives the ratio is 2 and the height 600 / 2 = 300, the numbers the first test
            // checks.
            banner.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnWidth;
            banner.width = 600;
            if (moreGames)
            {
                LoadCustomPromo promo = Set(banner.gameObject.AddComponent<LoadCustomPromo>(), "texture", banner);
                MoreGamesMenuController menu = Set(Make("MoreGamesMenu", null, typeof(MoreGamesMenuController)).GetComponent<MoreGamesMenuController>(), "moreGamesLoader", promo);
                // With the more-games menu the tap goes through the menu's Download button rather
                // than the loader, so the two Theory cases cover different paths to the store
                // link.
                tap = menu.OnDownloadButtonClick;
            }
            else
            {
                tap = Set(banner.gameObject.AddComponent<LoadMainPromo>(), "texture", banner).OpenUrl;
            }
            return banner;
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void PromoShowsTheServedBannerAndItsTapOpensTheStoreLink(bool moreGames)
        {
            using (PromoServer())
            {
                Action tap;
                UITexture banner = PromoBanner(moreGames, out tap);

                // The texture appears only after both downloads, promo.xml and then the banner it
                // names, have finished.
                FramesUntil(() => banner.mainTexture != null);

                Assert.Equal(200, banner.mainTexture.width);
                Assert.Equal(2f, banner.aspectRatio);
                Assert.Equal(300, banner.height);
                tap();
                // Assert.Single also checks that the tap opened exactly one URL.
                Assert.Equal(StoreLink, Assert.Single(Application.openedURLs));
            }
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void PromoXmlMissingOrLaterThanTheTimeoutShowsNothingAndTheTapOpensNothing(bool late)
        {
            using (Server server = PromoServer())
            {
                if (late)
                {
                    // Holding every response makes promo.xml arrive only after the loader's
                    // timeout; in the other case the file is simply gone and the server answers
                    // 404.
                    server.Gate.Reset();
                }
                else
                {
                    server.Files.Remove("/promo.xml");
                }
                Action tap;
                UITexture banner = PromoBanner(true, out tap);
                Host.Frame();
                if (late)
                {
                    // The game runs on while the response is still held, and only then is the gate
                    // opened, so the XML arrives late.
                    Host.Run(11f);
                    server.Gate.Set();
                }

                // Waits until no WWWLoading is found, then runs 20 more frames with short sleeps
                // so that a late answer would have time to be acted on before the asserts.
                FramesUntil(() => UnityEngine.Object.FindObjectOfType<WWWLoading>() == null);
                for (int i = 0; i < 20; i++)
                {
                    Host.Frame();
                    Thread.Sleep(5);
                }

                Assert.Null(UnityEngine.Object.FindObjectOfType<WWWLoading>());
                // No banner request shows that the promo XML was never used, whether it was
                // missing or late.
                Assert.DoesNotContain("/banner.png", server.Requests);
                Assert.Null(banner.mainTexture);
                tap();
                Assert.Empty(Application.openedURLs);
            }
        }

        [Fact]
        public void DownloadObjectAndDownloadBytesHandBackWhatIsServedWithTheirKeys()
        {
            using (Server server = new Server())
            {
                server.Files["/a.txt"] = System.Text.Encoding.UTF8.GetBytes("served text");
                // Nullable so that null means the callback has not run yet, which is what
                // FramesUntil waits on.
                WWWLoadingObject? loaded = null;
                string objectKey = null;
                byte[] bytes = null;
                string bytesKey = null;

                // Each download gets its own loader from CreateLoading, and each passes its key
                // back; DownloadObject gives it both as the callback's key and inside the result.
                WWWLoading.CreateLoading().DownloadObject(server.Root + "a.txt", (o, key) => { loaded = o; objectKey = key; }, "text");
                WWWLoading.CreateLoading().DownloadBytes(server.Root + "a.txt", (b, key) => { bytes = b; bytesKey = key; }, "raw");
                FramesUntil(() => loaded != null && bytes != null);

                Assert.Equal("text", objectKey);
                Assert.Equal("text", loaded.Value.key);
                Assert.Equal(WWWLoadingError.None, loaded.Value.error);
                Assert.Equal("served text", loaded.Value.www.text);
                Assert.Equal("raw", bytesKey);
                Assert.Equal("served text", System.Text.Encoding.UTF8.GetString(bytes));
            }
        }

        [Fact]
        public void DownloadObjectReportsAWWWErrorWithTheLinkAsKeyAndRemovesItsLoader()
        {
            using (Server server = new Server())
            {
                WWWLoadingObject? loaded = null;
                // No key is passed here, and the test expects the link itself to come back as the
                // key.
                WWWLoading.CreateLoading().DownloadObject(server.Root + "missing.xml", (o, key) => loaded = o);
                FramesUntil(() => loaded != null);
                // One more frame after the callback gives the loader's removal time to take effect
                // before it is looked for.
                Host.Frame();

                Assert.Equal(WWWLoadingError.WWWError, loaded.Value.error);
                Assert.Equal(server.Root + "missing.xml", loaded.Value.key);
                Assert.Null(UnityEngine.Object.FindObjectOfType<WWWLoading>());
            }
        }

        [Fact]
        public void DownloadBytesHandsBackNullWithItsKeyWhenTheLinkIsMissing()
        {
            using (Server server = new Server())
            {
                bool called = false;
                // bytes starts non-null so that Assert.Null proves the callback replaced it;
                // called records that the callback ran, which a null value cannot show.
                byte[] bytes = { 1 };
                string bytesKey = null;
                WWWLoading.CreateLoading().DownloadBytes(server.Root + "missing.png", (b, key) => { called = true; bytes = b; bytesKey = key; }, "raw");
                FramesUntil(() => called);

                Assert.Null(bytes);
                Assert.Equal("raw", bytesKey);
            }
        }

        [Fact]
        public void PromoParametersReadTheStoreLinks()
        {
            // Parsed straight from text with no server; attributes absent from the XML are not
            // checked.
            Parameters parameters = Parameters.LoadFromText("<Parameters mangFeat_link_and=\"" + StoreLink + "\" mang2Feat_link_ios=\"ios\" />");

            Assert.Equal(StoreLink, parameters.MainMenuFeatureAndLink);
            Assert.Equal("ios", parameters.MoreGamesSecondFeatureIOsLink);
        }

        /// <summary>
        /// Calls a DownloadPack entry point (the game's, bonus menu's or level select's) for the
        /// pack, with its first level's scene; the callback's arguments go to calls.
        /// </summary>
        private static void LoadPack(string entry, GamePack pack, List<object[]> calls)
        {
            // The delegate type is known only by reflection, so the callback is built as an
            // expression tree: whatever parameters DownloadPackDoneDelegate has, each is boxed to
            // object, all go into one object[] and that array is added to calls. calls[i][3] is
            // thus the fourth argument of the i-th callback, which the pack tests expect non-null
            // after a failed load and null after a good one.
            Type done = PackComponentType.GetNestedType("DownloadPackDoneDelegate");
            ParameterExpression[] args = Array.ConvertAll(done.GetMethod("Invoke").GetParameters(), p => Expression.Parameter(p.ParameterType));
            Expression[] boxed = Array.ConvertAll(args, a => (Expression)Expression.Convert(a, typeof(object)));
            Delegate callback = Expression.Lambda(done, Expression.Call(Expression.Constant(calls), "Add", null, Expression.NewArrayInit(typeof(object), boxed)), args).Compile();
            MethodInfo method = DownloadPackType.GetMethod(entry);
            // Entry points with four parameters also take the scene of the pack's first level; the
            // others take the pack, the callback and a final null.
            object[] arguments = method.GetParameters().Length == 4
                ? new object[] { pack, pack.GetLevelByIndex(0).LevelSceneName, callback, null }
                : new object[] { pack, callback, null };
            method.Invoke(null, arguments);
        }

        /// <summary>
        /// The boot scene, then the start menu, on the last level of the first pack; the pack of
        /// the given index.
        /// </summary>
        private static GamePack BootAtPack(int index)
        {
            Boot();
            // LoadScene only stores the name in Host.pendingScene; the following frame performs
            // the load, so the start menu exists before UiRoot and the index settings.
            SceneManager.LoadScene("StartMenu");
            Host.Frame();
            UiRoot();
            PackConfigManager.Instance.ActualPackIndex = 0;
            PackConfigManager.Instance.ActualLevelIndex = 2;
            return PackConfigManager.Instance.GetPackByIndex(index);
        }

        [Fact]
        public void MissingPackBundleSetsTheDownloadErrorAlertAndStays()
        {
            // No HostPack call comes before this, so pack 2's bundle is not served and its load
            // fails.
            GamePack pack = BootAtPack(2);
            List<object[]> calls = new List<object[]>();

            LoadPack("LoadSceneAtPackFromGame", pack, calls);
            FramesUntil(() => calls.Count > 0);
            // A frame after the callback lets any scene change or alert activation settle before
            // the scene is checked to still be StartMenu.
            Host.Frame();

            Assert.NotNull(calls[0][3]);
            Assert.Equal("StartMenu", SceneManager.GetActiveScene().name);
            AlertUIController[] alerts = Resources.FindObjectsOfTypeAll<AlertUIController>();
            Assert.Single(alerts);
            Assert.Equal(UIMiniMenuState.state_DownloadPackError, alerts[0].MenuState);
            Assert.True(alerts[0].gameObject.activeSelf);
            Assert.Equal("Download failed", alerts[0].transform.Find("Caption").GetComponent<UILabel>().text);
            Assert.Equal(11, alerts[0].GetComponent<UIPanel>().depth);
        }

        [Fact]
        public void PackLoadedOnceGoesOnWithoutItsBundleFile()
        {
            HostPack("pack_1");
            GamePack pack = BootAtPack(1);
            List<object[]> calls = new List<object[]>();
            LoadPack("LoadPackFromBonusMenu", pack, calls);
            FramesUntil(() => calls.Count > 0);
            // The bundle file that the first load saved under DataFolder/Packs is deleted, so the
            // second load can succeed only from what was already loaded.
            File.Delete(Path.Combine(DataFolder, "Packs", pack.PackName + ".unity3d"));

            LoadPack("LoadSceneAtPackFromSelectMenu", pack, calls);
            FramesUntil(() => calls.Count > 1);
            Host.Frame();

            Assert.Null(calls[1][3]);
            Assert.Equal("Level9", SceneManager.GetActiveScene().name);
            Assert.Empty(Resources.FindObjectsOfTypeAll<AlertUIController>());
        }

        [Fact]
        public void NotificationCenterPostsToTheObserversOfTheName()
        {
            List<string> seen = new List<string>();
            NotificationDelegate first = n => seen.Add("first " + n.Data);
            NotificationDelegate second = n => seen.Add("second " + n.Data);
            NotificationCenter.Instance.AddObserver(first, "posted");
            NotificationCenter.Instance.AddObserver(second, "posted");
            // first also observes "other", which is never posted, so each post of "posted" adds
            // its text only once.
            NotificationCenter.Instance.AddObserver(first, "other");

            NotificationCenter.Instance.PostNotification("posted", new Notification(this, 7));
            // Posting with no Notification still calls both observers in the order they were
            // added; their n.Data adds no text, giving "first " and "second ".
            NotificationCenter.Instance.PostNotification("posted");

            Assert.Equal(new[] { "first 7", "second 7", "first ", "second " }, seen.ToArray());
        }

        [Fact]
        public void RemovedObserverIsNoLongerCalled()
        {
            List<string> seen = new List<string>();
            NotificationDelegate kept = n => seen.Add("kept");
            NotificationDelegate removed = n => seen.Add("removed");
            NotificationCenter.Instance.AddObserver(kept, "removal");
            NotificationCenter.Instance.AddObserver(removed, "removal");

            NotificationCenter.Instance.RemoveObserver(removed, "removal");
            // Removing an observer from a name it was never added to is expected to do nothing: no
            // exception, and "removal" keeps its observers.
            NotificationCenter.Instance.RemoveObserver(kept, "never added");
            NotificationCenter.Instance.PostNotification("removal");

            Assert.Equal("kept", Assert.Single(seen));
        }

        [Fact]
        public void AndroidBridgeAsksTheDeviceWhetherYoutubePlays()
        {
            Assert.True(AndroidBridge.AndroidSDKVersionCanPlayYoutube());
        }
    }
}
