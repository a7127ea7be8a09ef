using Microsoft.AspNetCore.Hosting;
using BRASATEC.LighthouseStudio.Classes.Library;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using Alphaleonis.Win32.Filesystem;
using Directory = Alphaleonis.Win32.Filesystem.Directory;
using Path = Alphaleonis.Win32.Filesystem.Path;
using Microsoft.AspNetCore.Builder;
using BRASATEC.ZaldeVia.Interfaces;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.FileProviders;
using Microsoft.AspNetCore.StaticFiles;
using BRASATEC.Desktop.LocalServer.Perl.Middleware;

namespace BRASATEC.ZaldeVia.Classes.LocalWebServer
{
	public class LocalWebServerFactory : ILocalWebServerFactory
	{
		public IDisposable Create(string documentRoot, string staticFilesDirectory, string perlDirectory)
		{
			try
			{
				// Must run first: it sets GlobalVariablesSingleton.LocalWebPortNumber, which the
				// URL below is built from.
				CheckForAvailableLocalPortNumber();

				var url = $"http://localhost:{GlobalVariablesSingleton.LocalWebPortNumber}";
				Trace.WriteLine("URL: " + url);

				var server = new WebHostBuilder()
					.UseKestrel()
					.UseContentRoot(documentRoot)
					.UseUrls(url)
					.Configure(app =>
					{
						// Error handling must be set up first as it will not handle exceptions that occur in application setup.
						app.UseMiddleware<ErrorHandlerMiddleware>();

						// Incoming requests are checked in the order that middlewares are created using the UseWhen and Use statements and the app.UseStaticFiles() statement last.
						// A request is executed against the first matching middleware.

						// If there is /perltools.pl in the url, use the PerlCgiMiddleware with the options required to run perltools.pl
						// (Which determines selection of the perl process and cgi directory.)
						app.UseWhen(httpContext =>
						{
							var retVal = false;
							// Lower-cased so matching ignores case; a request with no path never
							// matches.
							var lowerCasePath = httpContext.Request.Path.HasValue ? httpContext?.Request.Path.Value.ToLower() : null;
							if (lowerCasePath != null && lowerCasePath.EndsWith("perltools.pl"))
								retVal = true;
							return retVal;
						}, appWhen =>
						{
							appWhen.UseMiddleware<PerlCgiMiddleware>(
							 Path.Combine(
								 GlobalVariablesSingleton.RunningUnitTests ? Environment.CurrentDirectory : AppDomain.CurrentDomain.BaseDirectory,
								 "Server", "cgi-bin"),
							 perlDirectory);
						});

						// If the url ends in .pl or .cgi use the PerlCgiMiddleware with the options other than perltools.pl
						app.UseWhen(httpContext =>
						{
							var retVal = false;
							var lowerCasePath = httpContext.Request.Path.HasValue ? httpContext?.Request.Path.Value.ToLower() : null;
							if (lowerCasePath != null)
								if (lowerCasePath.EndsWith(".pl") || lowerCasePath.EndsWith(".cgi"))
									retVal = true;

							return retVal;
						}, appWhen =>
						{
							appWhen.UseMiddleware<PerlCgiMiddleware>(documentRoot, perlDirectory); // <--- This is the setup that actually fires the PerlCgiMiddleware.
						});

						app.UseStaticFiles(new StaticFileOptions() 
						{ 
							FileProvider = new PhysicalFileProvider(staticFilesDirectory),
							OnPrepareResponse = (staticFilesContext) =>
							{
								// Disables caching so edited study files are always fetched fresh
								// during testing.
								staticFilesContext.Context.Response.Headers["Cache-Control"] = "public, no-store, max-age=0, s-maxage=0";
								staticFilesContext.Context.Response.Headers["Vary"] = "*";
								staticFilesContext.Context.Response.Headers["Expires"] = "-1";
							}
						});

						// also serve our library preview folder under /Preview
						var previewPath = LibraryPreviewManager.AppDataLibraryPreviewPath;
						// Created before serving because PhysicalFileProvider needs an existing
						// directory.
						if (!Directory.Exists(previewPath))
							Directory.CreateDirectory(previewPath);
						app.UseStaticFiles(new StaticFileOptions
						{
							FileProvider = new PhysicalFileProvider(previewPath),
							RequestPath = new PathString($"/{LibraryPreviewManager.PreviewLibraryFolderName}"),
							OnPrepareResponse = (staticFilesContext) =>
							{
								staticFilesContext.Context.Response.Headers["Cache-Control"] = "public, no-store, max-age=0, s-maxage=0";
								staticFilesContext.Context.Response.Headers["Vary"] = "*";
								staticFilesContext.Context.Response.Headers["Expires"] = "-1";
							}
						});
					})
					.Build();

				// Start binds the port; a port taken since it was checked fails here and is
				// rethrown as LocalWebServerException.
				server.Start();
				Trace.WriteLine("Started Kestrel Server: " + url);
				return server;
			}
			catch (Exception ex) when (!(ex is LocalWebServerException))
			{
				Trace.WriteLine("Exception when starting local web server: " + ex.Message + "|" + ex.StackTrace + "|" + ex.InnerException?.Message + "|" + ex.InnerException?.StackTrace);
				throw new LocalWebServerException(ex.Message);
			}
		}

		/// <summary>
		/// Checks whether the configured local portnumber is already in use and if so, picks a new one.
		/// </summary>
		private static void CheckForAvailableLocalPortNumber()
		{
			//Collect the ports that are currently in use
			var ipGlobalProperties = IPGlobalProperties.GetIPGlobalProperties();
			// Covers both open connections and listeners on any address, so a port counts as busy
			// if either uses it.
			var usedPortsHashSet = new HashSet<int>(
				ipGlobalProperties.GetActiveTcpConnections().Select(t => t.LocalEndPoint.Port)
				.Concat(ipGlobalProperties.GetActiveTcpListeners().Select(t => t.Port))
				);

			int portNumber = GlobalVariablesSingleton.FormSettingsHelper.GetLocalWebPortNumber();
			bool pickRandomPortNumber = false;

			if (usedPortsHashSet.Contains(portNumber)) //Picked port is already in use
			{
				if (GlobalVariablesSingleton.FormSettings.GetSetting("Application_Settings.LookForRandomPortNumber", true)) //Pick a random port
				{
					var random = new Random();
					int attempt = 0;
					while (attempt < 10) //Try 10 times to find a new port that is not already in use
					{
						// Upper bound is exclusive, so candidates run from 10000 to 64999.
						portNumber = random.Next(10000, 65000);
						if (!usedPortsHashSet.Contains(portNumber))
							break;

						attempt++;
					}

					// After 10 failed tries portNumber is the last busy candidate, not the
					// configured one.
					if (attempt == 10)
						pickRandomPortNumber = true;
				}
				else //No random port was expected to be picked
				{
					pickRandomPortNumber = true;
				}
			}

			// Stays 0 until a port is confirmed; when falling back it is set only after the bind
			// test below succeeds.
			GlobalVariablesSingleton.LocalWebPortNumber = 0;

			if (pickRandomPortNumber)
			{
				try
				{
					var socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
					// A successful bind only shows the port is free at this moment; it is released
					// immediately.
					socket.Bind(new IPEndPoint(IPAddress.Loopback, portNumber));
					socket.Close();
					GlobalVariablesSingleton.LocalWebPortNumber = portNumber;
				}
				catch (SocketException socketException)
				{
					throw new LocalWebServerException($"The following error occurred while trying to verify the status of port {portNumber} for use by Lighthouse Studio:\n\n{socketException.Message} (Error {socketException.ErrorCode})\n\nPlease contact Valletec Software for Assistance.");
				}
				catch (Exception ex)
				{
					throw new LocalWebServerException($"The following error occurred while trying to verify the status of port {portNumber} for use by Lighthouse Studio:\n\n{ex.Message}\n\nPlease contact Valletec Software for assistance.");
				}

			}
			else
			{
				GlobalVariablesSingleton.LocalWebPortNumber = portNumber;
			}

		}
	}
}
