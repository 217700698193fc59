/*
 * Builds the OWIN request pipeline. SignalR is mapped first. Then each URL path prefix is branched
 * to its own middleware type, so a request reaches only the middleware registered for its path.
 * Any exception while building the pipeline is reported to the global message queue instead of
 * propagating.
 */
using Microsoft.AspNet.SignalR;
using Microsoft.Owin;
using Owin;
using System;
using System.Diagnostics;
using CAMV2.Hardware.Detect;

namespace CAMV2.Core
{
	public class Startup
	{
        /// <summary>
        /// Cached branch builders, one per cached path. Each starts null and is filled on the first
        /// Configuration call by the ?? assignment, so later calls reuse the same delegate.
        /// </summary>
        static Action<IAppBuilder> apiLifetimeMap;
        static Action<IAppBuilder> apiGetMinuteListMap;
        static Action<IAppBuilder> apiHourListMap;
        static Action<IAppBuilder> apiWeekListMap;
        static Action<IAppBuilder> apiMonthListMap;
        static Action<IAppBuilder> apiYearListMap;
        static Action<IAppBuilder> apiGetGameHistoryMap;
        static Action<IAppBuilder> apiGetGameListMap;
        static Action<IAppBuilder> apiGetKrakenListMap;
        static Action<IAppBuilder> apiGetGridListMap;
        static Action<IAppBuilder> apiGetHueListMap;
        static Action<IAppBuilder> apiGetNotifyListMap;
        static Action<IAppBuilder> apiGetCsGoInfoMap;
        public void Configuration(IAppBuilder app)
		{
			try
			{

				// Sets the SignalR message buffer size to 500 before MapSignalR registers the
				// hubs.
				GlobalHost.Configuration.DefaultMessageBufferSize = 500;
				app.MapSignalR();

				// Map matches requests whose path starts with this segment and strips it before
				// the branch runs, so /lifetime/x reaches ApiMiddleware with path /x.
				app.Map("/lifetime", apiLifetimeMap ?? (apiLifetimeMap = subApp =>
				{
					subApp.Use<ApiMiddleware>();
				}));

				app.Map("/GetMinuteList", apiGetMinuteListMap ?? (apiGetMinuteListMap = subApp =>
				{
					subApp.Use<ApiMinuteList>();
				}));

				app.Map("/GetHourList", apiHourListMap ?? (apiHourListMap = subApp =>
				{
					subApp.Use<ApiHourList>();
				}));

				app.Map("/GetWeekList", apiWeekListMap ?? (apiWeekListMap = subApp =>
				{
					subApp.Use<ApiWeekList>();
				}));

				app.Map("/GetMonthList", apiMonthListMap ?? (apiMonthListMap = subApp =>
				{
					subApp.Use<ApiMonthList>();
				}));

				app.Map("/GetYearList", apiYearListMap ?? (apiYearListMap = subApp =>
				{
					subApp.Use<ApiYearList>();
				}));

				app.Map("/GetGameHistory", apiGetGameHistoryMap ?? (apiGetGameHistoryMap = subApp =>
				{
					subApp.Use<ApiGameFPSHistroyRecord>();
				}));

				app.Map("/GetGameList", apiGetGameListMap ?? (apiGetGameListMap = subApp =>
				{
					subApp.Use<ApiGameFPSRecordList>();
				}));

				app.Map("/GetKrakenList", apiGetKrakenListMap ?? (apiGetKrakenListMap = subApp =>
				{
					subApp.Use<ApiKrakenList>();
				}));

				app.Map("/GetGridList", apiGetGridListMap ?? (apiGetGridListMap = subApp =>
				{
					subApp.Use<ApiGridList>();
				}));

				app.Map("/GetHueList", apiGetHueListMap ?? (apiGetHueListMap = subApp =>
				{
					subApp.Use<ApiHueList>();
				}));

				app.Map("/GetNotifyList", apiGetNotifyListMap ?? (apiGetNotifyListMap = subApp =>
				{
					subApp.Use<ApiNotifyList>();
				}));

				// These three paths share one middleware type, and their lambdas are not cached,
				// so each call builds new ones.
				foreach (string hubMethod in new[] { "/Get60MinuteList", "/GetCpuOverclockLimit", "/GetCpuOverclockDefault" })
					app.Map(hubMethod, subApp => subApp.Use<ApiHubMethod>());

				app.Map("/GetCsGoInfo", apiGetCsGoInfoMap ?? (apiGetCsGoInfoMap = subApp =>
				{
					subApp.Use<ApiCsGo>();
				}));
			}
			catch (Exception e)
			{
				// Only the stack trace is posted. Paths after the failing Map stay unmapped.
				GlobalMessageQueue.PostMessage(e.StackTrace, MessageType.Exception, -1);
		    }

		}
	}
}
