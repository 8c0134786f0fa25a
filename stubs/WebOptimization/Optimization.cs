// Stand-in for System.Web.Optimization (NuGet Microsoft.AspNet.Web.Optimization, which NuGet does not
// serve here): only the members BundleConfig.cs and the views call. Nothing is bundled or minified:
// Styles.Render / Scripts.Render write one <link> / <script> tag for each file of the bundle that
// exists in the application's folder.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Web.Hosting;

namespace System.Web.Optimization
{
    /// <summary>
    /// A named list of files.
    /// </summary>
    public class Bundle
    {
        private readonly List<string> files = new List<string>();

        public Bundle(string virtualPath, string cdnPath)
        {
            Path = virtualPath;
            CdnPath = cdnPath;
        }

        public string Path { get; private set; }

        public string CdnPath { get; set; }

        public IEnumerable<string> Files
        {
            get { return files; }
        }

        public virtual Bundle Include(params string[] virtualPaths)
        {
            // Paths are stored exactly as given; the library would expand wildcards such as
            // {version} or *, but here such an entry only renders if a file with that literal name
            // exists.
            files.AddRange(virtualPaths);
            return this;
        }
    }

    public class StyleBundle : Bundle
    {
        public StyleBundle(string virtualPath, string cdnPath)
            : base(virtualPath, cdnPath)
        {
        }
    }

    public class ScriptBundle : Bundle
    {
        public ScriptBundle(string virtualPath, string cdnPath)
            : base(virtualPath, cdnPath)
        {
        }
    }

    public class BundleCollection : IEnumerable<Bundle>
    {
        private readonly List<Bundle> bundles = new List<Bundle>();

        public bool UseCdn { get; set; }

        public void Add(Bundle bundle)
        {
            bundles.Add(bundle);
        }

        public Bundle GetBundleFor(string virtualPath)
        {
            return bundles.FirstOrDefault(b => string.Equals(b.Path, virtualPath, StringComparison.OrdinalIgnoreCase));
        }

        public IEnumerator<Bundle> GetEnumerator()
        {
            return bundles.GetEnumerator();
        }

        Collections.IEnumerator Collections.IEnumerable.GetEnumerator()
        {
            return bundles.GetEnumerator();
        }
    }

    public static class BundleTable
    {
        private static readonly BundleCollection bundles = new BundleCollection();

        public static BundleCollection Bundles
        {
            get { return bundles; }
        }

        /// <summary>
        /// Tags for the files of the given bundles (or plain files) that exist.
        /// </summary>
        internal static IHtmlString Render(string tagFormat, string[] paths)
        {
            var html = new StringBuilder();
            foreach (string path in paths)
            {
                Bundle bundle = Bundles.GetBundleFor(path);
                IEnumerable<string> files = bundle != null ? bundle.Files : new[] { path };
                foreach (string file in files)
                {
                    // This stub never minifies and always writes one tag per listed file found on
                    // disk. With optimizations on, the library would write a single tag for the
                    // bundle URL instead. UseCdn and CdnPath are stored here but never read,
                    // whereas the library uses CdnPath when UseCdn is set.
                    if (File.Exists(HostingEnvironment.MapPath(file)))
                    {
                        html.AppendFormat(tagFormat, HttpUtility.HtmlAttributeEncode(VirtualPathUtility.ToAbsolute(file))).AppendLine();
                    }
                }
            }

            return new HtmlString(html.ToString());
        }
    }

    public static class Styles
    {
        public static IHtmlString Render(params string[] paths)
        {
            return BundleTable.Render("<link href=\"{0}\" rel=\"stylesheet\"/>", paths);
        }
    }

    public static class Scripts
    {
        public static IHtmlString Render(params string[] paths)
        {
            return BundleTable.Render("<script src=\"{0}\"></script>", paths);
        }
    }
}
