/*
 * A plain data holder for one home-page ad: image URI, title, link URL and a WithLogin flag.
 */
namespace Quabevo.Data.Entity.Home
{
    public class HomeAd
    {

        public string ImageUri { get; set; }
        
        public string Title { get; set; }
        
        public string LinkUrl { get; set; }
        public bool WithLogin { get; set; }
    }
}
