/*
 * Lists, reads, creates, renames and deletes projects through the projects endpoints, with one
 * static QuabevoAppSeverRequestBuilder call per method and no shared state.
 */
using Quabevo.Core.Common.SOACaller;
using Quabevo.Data.Entity.QuabevoInfo.ResponseInfo;

namespace Quabevo.Data.Entity.QuabevoRequestInfo
{
    public class QuabevoProjectRequestInfo
    {
        public static QuabevoProjectListResponse GetList()
        {
            var response = QuabevoAppSeverRequestBuilder
                .Get("/projects")
                .Execute<QuabevoProjectListResponse>();
            return response;
        }

        public static QuabevoProjectDetailResponse GetDetail(long id)
        {
            var response = QuabevoAppSeverRequestBuilder
                .Get("/projects/{0}", id)
                .Execute<QuabevoProjectDetailResponse>();
            return response;
        }

        public static QuabevoDataResultResponse SaveNew(Project info)
        {
            // Only ProjectName is sent, so other fields of the Project passed in do not reach the
            // request.
            var response = QuabevoAppSeverRequestBuilder
                .Post("/projects")
                .Param("projectName", info.ProjectName)
                .Execute<QuabevoDataResultResponse>();
            return response;
        }

        public static QuabevoResponseInfoBase SaveEdit(Project info)
        {
            // info.Id picks the project in the path and ProjectName is the only value sent; for
            // example, Id 7 with name "X" becomes a PUT to /projects/7 with projectName=X.
            var response = QuabevoAppSeverRequestBuilder
                .Put("/projects/{0}", info.Id)
                .Param("projectName", info.ProjectName)
                .Execute<QuabevoResponseInfoBase>();
            return response;
        }

        public static QuabevoDeleteResponse Delete(long id)
        {
            // Delete returns QuabevoDeleteResponse, while SaveEdit returns the plain
            // QuabevoResponseInfoBase.
            var response = QuabevoAppSeverRequestBuilder
                .Delete("/projects/{0}", id)
                .Execute<QuabevoDeleteResponse>();
            return response;
        }
    }
}
