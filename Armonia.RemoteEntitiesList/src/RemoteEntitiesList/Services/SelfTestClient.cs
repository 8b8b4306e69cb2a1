/*
 * Singleton client for the self-test web service, created on the first read of Instance. Test
 * sends a GET to the test endpoint, and Upload sends a file to the upload endpoint. Both return a
 * bool through the TryGet and TryUpload helpers inherited from the OAuth base client.
 */
using Newtonsoft.Json;
using DalroVio.WebSDK.OAuth;
using System;
using System.Threading.Tasks;

namespace Armonia.RemoteEntitiesList.Services
{
	public class SelfTestClient : BaseOAuthClient.WithBaseResponse
	{
        private const string ROOT_ENDPOINT = "https://selftest-service.example/api";
        private const string SELF_TEST_ENDPOINT = ROOT_ENDPOINT + "/selftest";
        private const string SELF_TEST_UPLOAD_ENDPOINT = ROOT_ENDPOINT + "/selftest/upload";
        private const string SELF_TEST_TEST_ENDPOINT = ROOT_ENDPOINT + "/selftest/test";

        private SelfTestClient() { }

        private static SelfTestClient m_instance;
        public static SelfTestClient Instance { get => m_instance ??= new SelfTestClient(); }


        public async Task<bool> Test()
        {
            return await TryGet<bool>(SELF_TEST_TEST_ENDPOINT);
        }

        public async Task<bool> Upload(string filePath)
        {
            return await TryUpload<bool>(SELF_TEST_UPLOAD_ENDPOINT, filePath);
		}
	}
}
