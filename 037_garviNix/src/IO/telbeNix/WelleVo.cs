/*
 * Holds share projects for a license client built with the ADSK platform type and finds them by
 * name. SearchExistingProjects checks only the list already held. FindExistingProject first awaits
 * LoadProjects and, on a match, awaits LoadProjectSets for that project.
 */
using garviNix.cysaRel;
using System.Linq;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using MongoDB.Bson;
using RestSharpEx;

namespace garviNix.IO.telbeNix
{
    public partial class WelleVo : LicenseClient
    {
        private StorageType _nodeStorageType;
        private ADSKShareRequests _adskShareRequests;
        public ADSKShareRequests ADSKShareRequests
        {
            get { return _adskShareRequests; }
            set { _adskShareRequests = value; }
        }

        private List<ShareProject> _projects = new List<ShareProject>();



        public WelleVo(bool localServer = false) : base(localServer, PlatformType.ADSK)
        {
            // Created here so the ADSKShareRequests property starts non-null; its setter can still
            // replace it.
            _adskShareRequests = new ADSKShareRequests();
        }

        public StorageType NodeStorageType { get => _nodeStorageType; set => _nodeStorageType = value; }
        /// <summary>
        /// Hands out the same list the lookups search, not a copy.
        /// </summary>
        public List<ShareProject> Projects { get => _projects; }

        public async Task<bool> ShareUpdateLastAccessProject(string projectId)
        {
            // The method returns true whenever this awaited call completes.
            var response = await ShareRequests.SharerestClient.GetResponseAsync(ShareRequests.ShareUpdateLastAccessProject(Credentials.Token, projectId));
            var statusCode = response.StatusCode;
            return true;
        }
        public ShareProject SearchExistingProjects(string projectName)
        {
           // Lowercases both names, so "Alpha" matches "ALPHA"; the first match wins and null
           // means none.
           return  _projects.Where(e => e.Name.ToLower() == projectName.ToLower()).FirstOrDefault();
        }

        public async Task<ShareProject> FindExistingProject(string projectName)
        {

            await LoadProjects(null, null);

            var existing = _projects.Where(e => e.Name.ToLower() == projectName.ToLower()).FirstOrDefault();

            if (existing!=null)
            {
                await LoadProjectSets(existing);
            }

            return existing;
        }
    }
}
