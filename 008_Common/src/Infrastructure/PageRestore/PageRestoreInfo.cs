using Common.Extensions;
using Common.Infrastructure.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Common.Infrastructure.PageRestore
{
    public class PageRestoreInfo
    {
        public Type Type { get; set; }

        public object State { get; set; }
    }

    public static class PageRestoreManager
    {
        private static BaseAppSettings AppSettings
        {
            get { return BaseAppSettings.Instance; }
        }

        public static void SavePagesState(IEnumerable<Xamarin.Forms.Page> pages)
        {
            var pageRestoreInfo = new List<PageRestoreInfo>();

            var restorablePages = from p in pages where p.BindingContext?.GetType().GetCustomAttribute<Common.Attributes.PageRestoringAttribute>()?.IsRestoringEnabled ?? true select p;

            foreach (var restorablePage in restorablePages)
            {
                pageRestoreInfo.Add(new PageRestoreInfo
                    {Type = restorablePage.GetType(), State = restorablePage.GetPageState()});
            }

            if (null != AppSettings)
            {
                AppSettings.PageRestoreStack = pageRestoreInfo;
            }
        }

        public static Xamarin.Forms.Page ExtractLastSavedPage()
        {
            var pageRestoreInfo = AppSettings.PageRestoreStack.Last();
            AppSettings.PageRestoreStack.Remove(pageRestoreInfo);

            try
            {
                var page = RestorePage(pageRestoreInfo);
                return page;
            }
            catch (Exception ex)
            {
#if DEBUG
System.Diagnostics.Debug.WriteLine(ex);
#endif
                throw;
            }
        }

        public static IList<Xamarin.Forms.Page> ExtractSavedPages()
        {
            var pages = new List<Xamarin.Forms.Page>();

            while (AppSettings.PageRestoreStack.Any())
            {
                try
                {
                    pages.Add(ExtractLastSavedPage());
                }
                catch (Exception ex)
                {
#if DEBUG
System.Diagnostics.Debug.WriteLine(ex);
#endif

                    AppSettings.PageRestoreStack.Clear();
                    pages = null;
                }
            }

            return pages;
        }

        public static Xamarin.Forms.Page RestorePage(PageRestoreInfo restoreInfo)
        {
            var page = (Xamarin.Forms.Page)Activator.CreateInstance(restoreInfo.Type);
            if (restoreInfo.Type.Implements(typeof(Interfaces.IRestorablePage<>)))
            {
                page.SetPageState(restoreInfo.State);
            }

            return page;
        }
    }
}
