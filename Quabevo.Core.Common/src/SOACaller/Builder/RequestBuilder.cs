/*
 * Static factories that create a Request with its HTTP method fixed, the only way to create one
 * from outside this assembly, since the Request constructor is internal.
 */
using Quabevo.Core.Common.SOACaller.Builder;

namespace Quabevo.Core.Common.SOACaller.Builder {
    public static class RequestBuilder {
        public static Request Get(string url) {
            return new Request(HttpMethod.Get, url);
        }

        public static Request Post(string url) {
            return new Request(HttpMethod.Post, url);
        }

        public static Request Put(string url) {
            return new Request(HttpMethod.Put, url);
        }

        public static Request Delete(string url) {
            return new Request(HttpMethod.Delete, url);
        }
    }
}
