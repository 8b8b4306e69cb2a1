            /*
             * Sends HTTP commands to the installation system's deployed server or to a given
             * device, and turns the replies into result values. Each public call builds a relative
             * path. A chain of sendCommand overloads then picks the target, which is the deployed
             * server unless a device is passed, and the port. It opens an HttpClient with session,
             * project and bearer headers and passes the response, or null when there is no target
             * or an exception occurs, to a result function supplied by the caller. Gain and
             * gain-limit writes are not sent at once: they go into a shared dictionary keyed per
             * target, and a 75 ms timer started in the static constructor drains it and PUTs every
             * entry. SetInstSysParameter applies a local change and, when it claims the entity's
             * synchronizing flag, starts the matching remote command afterwards.
             */
            using System;
            using System.Collections.Generic;
            using System.Linq;
            using System.Net.Http;
            using System.Text;
            using System.Threading.Tasks;
            using System.Timers;
            using Caliburn.Micro;
            using Newtonsoft.Json;
            using Newtonsoft.Json.Linq;
            using DalroVio.Audio.Common.Filters.Enums;
            using DalroVio.Audio.Common.InstallSys;
            using DalroVio.Audio.Common.InstallSys.Statuses;
            using DalroVio.Audio.Windows.PhysicalEntities;
            using DalroVio.Collections.ObjectModel;
            using DalroVio.Collections.Threading;
            using DalroVio.Diagnostics.Logging;
            using DalroVio.Entities;
            using DalroVio.Entities.Communication;
            using DalroVio.Extensions;
            using DalroVio.Interfaces;
            using DalroVio.WebSDK.OAuth;
            using Project4221.Proto;
            using LogManager = DalroVio.Diagnostics.Logging.LogManager;

            namespace DalroVio.Audio.Windows.InstallSys.Commands
            {
                public static partial class InstallationSystemCommandsHelper
                {


                    /// <summary>
                    /// Request header names that sendCommand adds to every request, carrying the
                    /// session id and the project id.
                    /// </summary>
                    private const string INSTALLATION_CLIENT_ID_HEADER_KEY = "Installation-Client-Id";
                    private const string INSTALLATION_ID_HEADER_KEY = "Installation-Project-Id";


                    /// <summary>
                    /// One pending PUT waiting for the timer. Gain writes carry the full path and
                    /// no body, while limit writes carry a JSON body.
                    /// </summary>
                    private class putQueueItem
                    {
                        public string Url { get; }
                        public HttpContent Content { get; }
                        public putQueueItem(string url, HttpContent content = null)
                        {
                            Url = url;
                            Content = content;
                        }
                    }



                    /// <summary>
                    /// Pending writes keyed by target. Gain entries use the path without the value
                    /// (for example "/zone/gain/3"), so a newer value for the same target
                    /// overwrites the older one and only the latest is sent.
                    /// </summary>
                    private static readonly ThreadSafeDictionary<string, putQueueItem> m_putGainCommandsQueue = new ThreadSafeDictionary<string, putQueueItem>();
                    /// <summary>
                    /// Drain interval in milliseconds. The handler stops the timer while it runs,
                    /// so two drain rounds never overlap.
                    /// </summary>
                    private static Timer m_dequeuePutGainCommandsTimer = new Timer(75);

                    static InstallationSystemCommandsHelper()
                    {
                        m_dequeuePutGainCommandsTimer.Elapsed += dequeuePutGainCommandsTimerOnElapsed;
                        m_dequeuePutGainCommandsTimer.Start();
                    }

                    /// <summary>
                    /// Takes a snapshot of the queue and empties it, sends every entry in parallel
                    /// to the deployed server, blocks until all have finished, then restarts the
                    /// timer. Entries added while sending wait for the next round, and entries that
                    /// fail are not queued again.
                    /// </summary>
                    private static void dequeuePutGainCommandsTimerOnElapsed(object sender, ElapsedEventArgs e)
                    {
                        m_dequeuePutGainCommandsTimer.Stop();
                        IList<putQueueItem> currentPutGainCommands;
                        // The write lock keeps the copy and the clear together, so no entry can be
                        // added between them and lost.
                        using (var token = m_putGainCommandsQueue.Lock.CreateWriteToken())
                        {
                            token.Acquire();
                            currentPutGainCommands = m_putGainCommandsQueue.Values.ToList();
                            m_putGainCommandsQueue.Clear();
                        }

                        Task[] tasks = new Task[currentPutGainCommands.Count];
                        for(int i = 0; i < currentPutGainCommands.Count; i++)
                        {
                            tasks[i] = Put(currentPutGainCommands[i].Url, currentPutGainCommands[i].Content);
                        }

                        // Put does not throw on HTTP or network errors, because sendCommand
                        // catches them and yields false.
                        Task.WaitAll(tasks);
                        m_dequeuePutGainCommandsTimer.Start();
                    }

                    /// <summary>
                    /// Targets the deployed server and is true only for a non-null response with a
                    /// 2xx status.
                    /// </summary>
                    public static async Task<bool> Delete(string partialUrl)
                    {
                        return await sendCommand(
                            (baseUrl, client) => client.DeleteAsync(baseUrl + partialUrl),
                            async x => x != null && x.IsSuccessStatusCode);
                    }

                    /// <summary>
                    /// The getResult function receives null when no request could be made, so it
                    /// decides what a failure returns.
                    /// </summary>
                    public static async Task<T> Get<T>(IProvideCommunicationAddress device, string partialUrl, Func<HttpResponseMessage, Task<T>> getResult)
                    {
                        return await sendCommand(device,
                            (baseUrl, client) => client.GetAsync(baseUrl + partialUrl),
                            getResult);
                    }

                    /// <summary>
                    /// The content may be null. The send helpers in this class pass null for
                    /// commands that encode everything in the path.
                    /// </summary>
                    public static async Task<bool> Put(IProvideCommunicationAddress device, string partialUrl, HttpContent content)
                    {
                        return await sendCommand(device,
                            (baseUrl, client) => client.PutAsync(baseUrl + partialUrl, content),
                            async x => x != null && x.IsSuccessStatusCode);
                    }

                    /// <summary>
                    /// Same as the device overload, but aimed at the deployed server.
                    /// </summary>
                    public static async Task<bool> Put(string partialUrl, HttpContent content)
                    {
                        return await sendCommand(
                            (baseUrl, client) => client.PutAsync(baseUrl + partialUrl, content),
                            async x => x != null && x.IsSuccessStatusCode);
                    }

                    public static async Task<bool> Post(IProvideCommunicationAddress device, string partialUrl, HttpContent content)
                    {
                        return await sendCommand(device,
                            (baseUrl, client) => client.PostAsync(baseUrl + partialUrl, content),
                            async x => x != null && x.IsSuccessStatusCode);
                    }

                    private static async Task<T> sendCommand<T>(Func<string, HttpClient, Task<HttpResponseMessage>> action, Func<HttpResponseMessage, Task<T>> getResult)
                    {
                        return await sendCommand(InstallationSystemManager.Instance.DeployedServer, action, getResult);
                    }

                    /// <summary>
                    /// With no server the request is skipped and getResult(null) gives the caller's
                    /// failure value, for example false from the Put lambdas. The port is 80 unless
                    /// the target reports its own server port.
                    /// </summary>
                    private static async Task<T> sendCommand<T>(IProvideCommunicationAddress server, Func<string, HttpClient, Task<HttpResponseMessage>> action, Func<HttpResponseMessage, Task<T>> getResult)
                    {

                        if (server == null)
                        {
                            return await getResult(null);
                        }

                        uint port = server is IProvideInstSysServerPort instAmpli ? instAmpli.InstSysServerPort : 80;
                        return await sendCommand(server.CommunicationAddress, port, action, getResult);
                    }

                    private static async Task<T> sendCommand<T>(CommunicationAddress address, uint port, Func<string, HttpClient, Task<HttpResponseMessage>> action, Func<HttpResponseMessage, Task<T>> getResult)
                    {
                        try
                        {
                            if (address == null || address == CommunicationAddress.Empty)
                            {
                                return await getResult(null);
                            }

                            // A new client is made per call. getResult is awaited inside the using
                            // block, so the response body is read before the client is disposed.
                            using (var client = new HttpClient())
                            {
                                var ampliUrl = "http://" + address + ":" + port;
                                client.DefaultRequestHeaders.Add(INSTALLATION_CLIENT_ID_HEADER_KEY, IoC.Get<IProvideSessionId>().SessionId.ToString());
                                client.DefaultRequestHeaders.Add(INSTALLATION_ID_HEADER_KEY, IoC.Get<IProvideProjectInfos>().ProjectId.ToString());
                                // The session id, project id and token are read on every call, so
                                // the current values are always sent.
                                client.DefaultRequestHeaders.Authorization = System.Net.Http.Headers.AuthenticationHeaderValue.Parse("Bearer " + GarsalinIdentityTokenManager.Istance.Token);
                                var response = await action(ampliUrl, client);
                                return await getResult(response);
                            }
                        }
                        catch (Exception e)
                        {
                            // Any exception, including one thrown by getResult, is logged and
                            // mapped to getResult(null). If getResult throws again on null, that
                            // exception escapes.
                            LogManager.LogService.WriteError(e.GetLogMessage("Exception on InstallationSystemCommandsHelper"));
                            return await getResult(null);
                        }
                    }

                    /// <summary>
                    /// InvariantCulture keeps '.' as the decimal separator in the URL, so 2.5
                    /// becomes "2.5" on any locale.
                    /// </summary>
                    private static async Task<bool> setDelay(string compUrl, uint id, double value)
                    {
                        return await Put(string.Format(compUrl + @"/delay/{0}/{1}", id, value.ToString(System.Globalization.CultureInfo.InvariantCulture)), null);
                    }

                    /// <summary>
                    /// Segment order is id, filterId, the type as its server protobuf integer,
                    /// frequency, q, gain, slope, enabled. The bool is formatted by string.Format
                    /// as "True" or "False".
                    /// </summary>
                    private static async Task<bool> setFilter(string compUrl, uint id, int filterId, ParametricFilterType type, double frequency, double q, double gain, double slope, bool enabled)
                    {
                        return await Put(string.Format(compUrl + @"/filter/{0}/{1}/{2}/{3}/{4}/{5}/{6}/{7}", id, filterId, (int)type.ToServerProtobuf(), frequency.ToString(System.Globalization.CultureInfo.InvariantCulture), q.ToString(System.Globalization.CultureInfo.InvariantCulture), gain.ToString(System.Globalization.CultureInfo.InvariantCulture), slope.ToString(System.Globalization.CultureInfo.InvariantCulture), enabled), null);
                    }

                    /// <summary>
                    /// Only queues the write and returns true before anything is sent. Calling
                    /// SetZoneGain(3, -6) and then SetZoneGain(3, -6.5) leaves one entry under
                    /// "/zone/gain/3" whose URL is "/zone/gain/3/-6.5".
                    /// </summary>
                    private static async Task<bool> setGain(string compUrl, uint id, double value)
                    {
                        m_putGainCommandsQueue[string.Format(compUrl + @"/gain/{0}", id)] = new putQueueItem(string.Format(compUrl + @"/gain/{0}/{1}", id, value.ToString(System.Globalization.CultureInfo.InvariantCulture)));
                        return true;
                    }

                    /// <summary>
                    /// Sent immediately, unlike gain, with the bool written as "True" or "False".
                    /// </summary>
                    private static async Task<bool> setMute(string compUrl, uint id, bool value)
                    {
                        return await Put(string.Format(compUrl + @"/mute/{0}/{1}", id, value), null);
                    }

                    private static async Task<bool> setPolarity(string compUrl, uint id, bool value)
                    {
                        return await Put(string.Format(compUrl + @"/polarity/{0}/{1}", id, value), null);
                    }

                    /// <summary>
                    /// Runs the local action and, if this call claimed the entity's synchronizing
                    /// flag, forwards the value with invoke4221Command. The result returned is
                    /// always the local action's result.
                    /// </summary>
                    public static bool SetInstSysParameter<T>(T value, I4221SyncrhonizableEntity entity, Action<T> invoke4221Command, Func<T, bool> action)
                    {
                        bool isSyncronizing = false;
                        // The flag is only claimed while deployed with a known server and outside
                        // post-deploy amplifier initialization. Otherwise only the local action
                        // runs.
                        if (InstallationSystemManager.Instance.IsDeployed && InstallationSystemManager.Instance.DeployedServer != null && !InstallationSystemManager.Instance.IsPostDeployAmpliInitInProgress)
                        {
                            // Check-and-set under the lock. If the flag is already true,
                            // isSyncronizing stays false and this call forwards nothing.
                            using (var token = entity.IsSyncronizingFrom4221.Lock.CreateUpgradeableReadToken())
                            {
                                token.Acquire();
                                if (!entity.IsSyncronizingFrom4221.Value)
                                {
                                    entity.IsSyncronizingFrom4221.Value = true;
                                    isSyncronizing = true;
                                }
                            }
                        }

                        // Runs in every case, whether or not the flag was claimed.
                        var result = action(value);

                        if (isSyncronizing)
                        {
                            // The flag is cleared after the local action and before the command
                            // starts. The command runs on its own task and is not awaited, so its
                            // outcome does not affect the return value.
                            entity.IsSyncronizingFrom4221.Value = false;
                            Task.Factory.StartNew(() =>
                            {
                                invoke4221Command(value);
                            });
                        }

                        return result;
                    }


                    private static async Task<T> getConfig<T>(IProvideCommunicationAddress device)
                    {
                        return await Get<T>(device, "/config", Protobuf.FromResponse<T>);
                    }


                    /// <summary>
                    /// Tries the short BaseResponse form first. If that yields null, it parses the
                    /// same response as a full configuration and extracts the flag, and returns
                    /// null when neither works.
                    /// </summary>
                    private static async Task<bool?> getDeployMode<T>(IProvideCommunicationAddress device, Func<T, bool?> extractDeployMode)
                    {
                        return await Get<bool?>(device, "/config/deploymode", async (response) =>
                        {
                            var baseResponse = await BaseResponse.FromResponse<bool?>(response);
                            if (baseResponse != null)
                            {
                                return baseResponse;
                            }

                            var config = await Protobuf.FromResponse<T>(response);
                            return config != null ? extractDeployMode(config) : default(bool?);
                        });
                    }


                    /// <summary>
                    /// Amplifier and server use different protobuf configuration types, and both
                    /// are converted with ToArmonia. The result is null when no configuration was
                    /// received.
                    /// </summary>
                    public static async Task<ConfigurationStatus> GetAmplifierConfig(IProvideCommunicationAddress device)
                    {
                        var response = await getConfig<Project4221.Proto.Amplifier.pbConfiguration>(device);
                        return response?.ToArmonia();
                    }


                    public static async Task<bool?> GetAmplifierDeployMode(IProvideCommunicationAddress device)
                    {
                        return await getDeployMode<Project4221.Proto.Amplifier.pbConfiguration>(device, x => x.DeployWithServer);
                    }


                    public static async Task<ConfigurationStatus> GetServerConfig(IProvideCommunicationAddress device)
                    {
                        var response = await getConfig<Project4221.Proto.Server.pbConfiguration>(device);
                        return response?.ToArmonia();
                    }


                    public static async Task<bool?> GetServerDeployMode(IProvideCommunicationAddress device)
                    {
                        return await getDeployMode<Project4221.Proto.Server.pbConfiguration>(device, x => x.DeployWithServer);
                    }

                    /// <summary>
                    /// Reads the name from a BaseResponse. A failed request yields whatever
                    /// BaseResponse.FromResponse returns for null.
                    /// </summary>
                    public static async Task<String> GetDanteName(IProvideCommunicationAddress device)
                    {
                        return await Get<String>(device, "/dante/getDanteName", BaseResponse.FromResponse<String>);
                    }


                    /// <summary>
                    /// The path ends with the enum name lowercased, for example
                    /// "/limit/zone/5/gain". The body is JSON with string values, such as
                    /// {"Min":"-60","Max":"0"}. It is queued under that path, so a newer limit
                    /// replaces a pending one, and it returns true without sending.
                    /// </summary>
                    public static  async Task<bool> setLimit(string destination, uint id, double minValue, double maxValue)
                    {
                        var limitUrl = string.Format(@"/limit/{0}/{1}/{2}", destination, id, InstSysStatusParameter.Gain.ToString().ToLower());
                        var content = new StringContent(JsonConvert.SerializeObject(new
                        {
                            Min = minValue.ToString(System.Globalization.CultureInfo.InvariantCulture),
                            Max = maxValue.ToString(System.Globalization.CultureInfo.InvariantCulture)
                        }), Encoding.UTF8, "application/json");

                        m_putGainCommandsQueue[limitUrl] = new putQueueItem(limitUrl, content);
                        return true;
                    }

                    public static async Task<bool> SetSubZoneGainLimit(uint subZoneId, double minValue, double maxValue)
                    {
                        return await setLimit("subzone", subZoneId, minValue, maxValue);
                    }


                    public static async Task<bool> SetZoneGainLimit(uint zoneId, double minValue, double maxValue)
                    {
                        return await setLimit("zone", zoneId, minValue, maxValue);
                    }


                    private static async Task<T> getActiveScene<T>(IProvideCommunicationAddress device)
                    {
                        return await Get<T>(device, "/scene", Protobuf.FromResponse<T>);
                    }

                    private static async Task<T> getScene<T>(IProvideCommunicationAddress device, uint sceneId)
                    {
                        return await Get<T>(device, string.Format("/scene/{0}", sceneId), Protobuf.FromResponse<T>);
                    }

                    /// <summary>
                    /// A sceneId of 0 saves to "/scene/save" with no id, while 7 gives
                    /// "/scene/save/7". The request is a GET and the reply is parsed as the
                    /// current-scene message.
                    /// </summary>
                    private static async Task<T> saveCurrentScene<T>(IProvideCommunicationAddress device, uint sceneId = 0)
                    {
                        var url = "/scene/save";
                        if (sceneId != 0) url += string.Format("/{0}", sceneId);
                        return await Get<T>(device, url, Protobuf.FromResponse<T>);
                    }

                    /// <summary>
                    /// Scene deletion, rename and activation go to the deployed server and not to a
                    /// given device.
                    /// </summary>
                    public static async Task<bool> DeleteScene(uint sceneId)
                    {
                        return await Delete(string.Format(@"/scene/{0}", sceneId));
                    }

                    /// <summary>
                    /// The scene inside the current-scene message is converted. A missing reply
                    /// gives null.
                    /// </summary>
                    public static async Task<SceneStatus> GetAmplifierActiveScene(IProvideCommunicationAddress device)
                    {
                        var active = await getActiveScene<Project4221.Proto.Amplifier.Pbcurrent>(device);
                        return active?.Scene.ToArmonia();
                    }

                    public static async Task<SceneStatus> GetAmplifierScene(IProvideCommunicationAddress device, uint sceneId)
                    {
                        var active = await getScene<Project4221.Proto.Amplifier.Pbcurrent>(device, sceneId);
                        return active?.Scene.ToArmonia();
                    }

                    public static async Task<SceneStatus> GetServerActiveScene(IProvideCommunicationAddress device)
                    {
                        var active = await getActiveScene<Project4221.Proto.Server.Pbcurrent>(device);
                        return active?.Scene.ToArmonia();
                    }

                    public static async Task<SceneStatus> GetServerScene(IProvideCommunicationAddress device, uint sceneId)
                    {
                        var active = await getScene<Project4221.Proto.Server.Pbcurrent>(device, sceneId);
                        return active?.Scene.ToArmonia();
                    }

                    /// <summary>
                    /// Same lookup as the device overload, sent to the deployed server.
                    /// </summary>
                    public static async Task<SceneStatus> GetServerScene(uint sceneId)
                    {
                        return await GetServerScene(InstallationSystemManager.Instance.DeployedServer, sceneId);
                    }

                    public static async Task<bool> RenameScene(uint sceneId, string name)
                    {
                        return await Put(string.Format(@"/scene/name/{0}/{1}", sceneId, name), null);
                    }

                    public static async Task<SceneStatus> SaveAmpliCurrentScene(IProvideCommunicationAddress device, uint sceneId = 0)
                    {
                        var active = await saveCurrentScene<Project4221.Proto.Amplifier.Pbcurrent>(device, sceneId);
                        return active?.Scene.ToArmonia();
                    }

                    /// <summary>
                    /// Unlike the amplifier variant, this always saves on the deployed server.
                    /// </summary>
                    public static async Task<SceneStatus> SaveServerCurrentScene(uint sceneId = 0)
                    {
                        var active = await saveCurrentScene<Project4221.Proto.Server.Pbcurrent>(InstallationSystemManager.Instance.DeployedServer, sceneId);
                        return active?.Scene.ToArmonia();
                    }


                    public static async Task<bool> SetActiveScene(uint sceneId)
                    {
                        return await Put(string.Format(@"/scene/active/{0}", sceneId), null);
                    }


                    public static async Task<bool> SetSourceFilter(uint id, int filterId, ParametricFilterType type, double frequency, double q, double gain, double slope, bool enabled)
                    {
                        return await setFilter("/source", id, filterId, type, frequency, q, gain, slope, enabled);
                    }


                    public static async Task<bool> SetSourceGain(uint sourceId, double value)
                    {
                        return await setGain("/source", sourceId, value);
                    }


                    public static async Task<bool> SetSourceMute(uint sourceId, bool value)
                    {
                        return await setMute("/source", sourceId, value);
                    }


                    public static async Task<bool> SetSpeakerDelay(uint speakerId, double value)
                    {
                        return await setDelay("/speaker", speakerId, value);
                    }


                    public static async Task<bool> SetSpeakerFilter(uint id, int filterId, ParametricFilterType type, double frequency, double q, double gain, double slope, bool enabled)
                    {
                        return await setFilter("/speaker", id, filterId, type, frequency, q, gain, slope, enabled);
                    }


                    public static async Task<bool> SetSpeakerGain(uint speakerId, double value)
                    {
                        return await setGain("/speaker", speakerId, value);
                    }


                    public static async Task<bool> SetSpeakerMute(uint speakerId, bool value)
                    {
                        return await setMute("/speaker", speakerId, value);
                    }


                    public static async Task<bool> SetSpeakerPolarity(uint speakerId, bool value)
                    {
                        return await setPolarity("/speaker", speakerId, value);
                    }


                    public static async Task<bool> SetSubZoneGain(uint subZoneId, double value)
                    {
                        return await setGain("/subzone", subZoneId, value);
                    }


                    /// <summary>
                    /// The touch panel is addressed directly. Its port is 80 unless it implements
                    /// the server-port interface.
                    /// </summary>
                    public static async Task<uint> GetTouchPanelScreenLockTimer(ITouchPanelEntity device)
                    {
                        return await Get<uint>(device, "/ss/client/screen-lock-timer", BaseResponse.FromResponse<uint>);
                    }


                    public static async Task<bool> SetTouchPanelScreenLockTimer(ITouchPanelEntity device, uint value)
                    {
                        return await Put(device, "/ss/client/screen-lock-timer/" + value.ToString(System.Globalization.CultureInfo.InvariantCulture), null);
                    }

                    /// <summary>
                    /// The type selects the view family, for example "wm" gives
                    /// "/iv/views/wm/version".
                    /// </summary>
                    private static async Task<string> getViewsVersion(IProvideCommunicationAddress device, string type)
                    {
                        return await Get<string>(device, "/iv/views/" + type + "/version", BaseResponse.FromResponse<string>);
                    }


                    public static async Task<string> GetWallMountViewsVersion(IProvideCommunicationAddress device)
                    {
                        return await getViewsVersion(device, "wm");
                    }


                    public static async Task<string> GetAppViewsVersion(IProvideCommunicationAddress device)
                    {
                        return await getViewsVersion(device, "app");
                    }


                    public static async Task<string> GetWebViewsVersion(IProvideCommunicationAddress device)
                    {
                        return await getViewsVersion(device, "web");
                    }


                    /// <summary>
                    /// A value of 0 sends a DELETE to clear the zone's active source. Any other
                    /// value is PUT as the new source id.
                    /// </summary>
                    public static async Task<bool> SetZoneActiveSource(uint zoneId, uint value)
                    {
                        if (value == 0)
                        {
                            return await Delete(string.Format(@"/zone/active-source/{0}", zoneId));
                        }

                        return await Put(string.Format(@"/zone/active-source/{0}/{1}", zoneId, value), null);
                    }


                    public static async Task<bool> SetZoneFilter(uint id, int filterId, ParametricFilterType type, double frequency, double q, double gain, double slope, bool enabled)
                    {
                        return await setFilter("/zone", id, filterId, type, frequency, q, gain, slope, enabled);
                    }


                    /// <summary>
                    /// Goes through the gain queue, so it returns true before the timer sends the
                    /// value.
                    /// </summary>
                    public static async Task<bool> SetZoneGain(uint zoneId, double value)
                    {
                        return await setGain("/zone", zoneId, value);
                    }


                    public static async Task<bool> SetZoneMute(uint zoneId, bool value)
                    {
                        return await setMute("/zone", zoneId, value);
                    }
                }
            }
