/*
 * Answers GET project/info with the current project's descriptive details, read from the
 * project-info service, which is resolved through the IoC container on each call. The service's
 * flat contact fields are packed into a one-element Contacts list, so clients always receive
 * exactly one contact, whatever those fields hold.
 */
using Caliburn.Micro;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using DalroVio.Audio.Entities.InstallSys.Models;
using DalroVio.Interfaces;
using DalroVio.WebSDK.WebApi.Controllers;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace DalroVio.Audio.Extensions.InstallationViews.Server.Controllers
{
    [Route("project")]
    public class ProjectController : BaseApiController
    {
        [HttpGet("info")]
        public async Task<IActionResult> GetInfos()
        {
            var projectInfo = IoC.Get<IProvideProjectInfos>();

            var info = new ProjectInfo
            {
                Name = projectInfo.ProjectName,
                Company = projectInfo.ProjectCompany,
                Location = projectInfo.ProjectLocation,
                LatLon = projectInfo.ProjectLatLon,
                Note = projectInfo.ProjectNotes,
                Contacts = new List<ProjectInfoContact>
                {
                    new ProjectInfoContact
                    {
                        // The Contact properties feed this single entry and are kept apart from
                        // the Project properties used above.
                        Company = projectInfo.ContactCompany,
                        Email = projectInfo.ContactEmail,
                        Name = projectInfo.ContactName,
                        Phone = projectInfo.ContactPhone,
                    }
                }
            };

            return OkResult(info);
        }
    }
}
