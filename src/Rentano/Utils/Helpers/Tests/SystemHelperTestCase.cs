/*
 * NUnit tests for SystemHelper. One opens a URL in the default browser and kills the returned
 * process. The other checks how ExpandTemplateDir maps null and a relative name to directory
 * paths.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;

using NUnit.Framework;

using Rentano.Utils.Helpers;

namespace Rentano.Utils.Helpers.Tests
{
	[TestFixture] public class SystemHelperTestCase
	{
    [Test]
    public void OpenUrlInDefaultBrowserTest()
    {
      Process process = SystemHelper.OpenUrlInDefaultBrowser("http://www.publisher.example");
      
      process.Kill();
      process.WaitForExit();
      
      Assert.IsTrue(process.HasExited);
    }
        
    [Test]
    public void ExpandTemplateDirTest()
    {
      Assert.AreEqual(Directory.GetCurrentDirectory(), SystemHelper.ExpandTemplateDir(null)); // root directory
      Assert.IsTrue(SystemHelper.ExpandTemplateDir("directory").EndsWith(@"\directory"));
    }
	}
}
