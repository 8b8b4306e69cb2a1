using DalroVio.ArmoniaProMan.Common.Remote;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Armonia.Tests.ProManCommon
{
    public class RemoteMessageTests
    {
        // A request read from the remote control's JSON keeps its tag; the response sent back
        // carries the tag and stays invalid (-1, empty message) until a handler sets a result of zero or more.
        [Fact]
        public void RequestTagTravelsBackAndResponseIsInvalidUntilAResultIsSet()
        {
            var request = JsonConvert.DeserializeObject<BaseRequest>("{\"Tag\":\"op-7\",\"ID\":0}");
            Assert.True(request.ValidateRequest());

            var response = new BaseResponse { Tag = request.Tag, ID = request.ID };
            Assert.False(response.IsValid());
            var sent = JObject.Parse(JsonConvert.SerializeObject(response));
            Assert.Equal(("op-7", -1, ""), ((string)sent["Tag"], (int)sent["Result"], (string)sent["Message"]));

            response.Result = 0;
            Assert.True(response.IsValid());
        }
    }
}
