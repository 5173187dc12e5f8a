/*
 * Checks the utility's style dialogs and host queries against scripted host replies. Each test
 * primes replies for host expressions and calls the utility. It then compares the returned values
 * with the host's recorded commands or logged events.
 */
using System.Collections.Generic;
using Xunit;

namespace TeltaTro.RasterEngine.OM.Tests
{
    public class StyleDialogTests : HostTest
    {
        [Fact]
        public void StyleDialogsGiveTheChosenAttributesAndSetTheEarlierStyleBack()
        {
            // The current styles are primed with values that differ from those passed in. This
            // lets the final Set Style commands show which earlier style was set back.
            Reply("CurrentPen()", "Pen (1, 2, 0)");
            Reply("CurrentBrush()", "Brush (2, 255, 0)");
            Reply("CurrentBorderPen()", "Pen (1, 3, 0)");
            // Each attribute 1 to 6 of each current style replies with the style expression
            // followed by its number. For example, StyleAttr(CurrentPen(), 4) gives CurrentPen()4,
            // so every dictionary value shows which attribute it was read from.
            foreach (var style in new[] { "CurrentPen()", "CurrentBrush()", "CurrentBorderPen()" })
                for (var attribute = 1; attribute <= 6; attribute++)
                    Reply($"StyleAttr({style}, {attribute})", style + attribute);
            var utility = new MiMapBasicUtility();

            var pen = utility.ShowLineStyleDialog("Pen (4, 2, 255)");
            var region = utility.ShowRegionStyleDialog("Brush (5, 0, 0)", "Pen (2, 2, 0)");

            // For the pen, colour is attribute 4, index is 5, pattern is 2, width is 1 and
            // interleaved is 6. Attribute 3 is not read.
            Assert.Equal(new Dictionary<string, string>
            {
                ["PEN_COLOR"] = "CurrentPen()4", ["PEN_INDEX"] = "CurrentPen()5", ["PEN_PATTERN"] = "CurrentPen()2",
                ["PEN_WIDTH"] = "CurrentPen()1", ["PEN_INTERLEAVED"] = "CurrentPen()6"
            }, pen);
            // The region result reads brush attributes 1 to 3 and border pen attributes 4, 5, 2
            // and 1, with no interleaved entry.
            Assert.Equal(new Dictionary<string, string>
            {
                ["BRUSH_PATTERN"] = "CurrentBrush()1", ["BRUSH_FORECOLOR"] = "CurrentBrush()2", ["BRUSH_BACKCOLOR"] = "CurrentBrush()3",
                ["PEN_COLOR"] = "CurrentBorderPen()4", ["PEN_INDEX"] = "CurrentBorderPen()5", ["PEN_PATTERN"] = "CurrentBorderPen()2", ["PEN_WIDTH"] = "CurrentBorderPen()1"
            }, region);
            // Each dialog first sets its given styles and then runs its menu command (501 for
            // lines, 502 for regions). Only after that are the earlier styles set again, brush
            // before border pen.
            Assert.Equal(new[]
            {
                "Set Style Pen (4, 2, 255)", "Run Menu Command 501", "Set Style Pen (1, 2, 0)",
                "Set Style Brush (5, 0, 0)", "Set Style Pen (2, 2, 0)", "Run Menu Command 502", "Set Style Brush (2, 255, 0)", "Set Style Pen (1, 3, 0)"
            }, Host.Commands);
        }
    }

    public class HostFactTests : HostTest
    {
        [Fact]
        public void HostFactsAreReadAndOperationsLogged()
        {
            Reply("GetLicenseKind()", "2");
            Reply("LocateFile$(3)", "/data/raster.xml");

            // The reply 2 is cast directly to the licence enum. The path query puts the enum value
            // 3 into the LocateFile$ expression.
            Assert.Equal((MapBasicEnums.LICENSE_KIND)2, MiMapBasicUtility.GetLicenseKind());
            Assert.Equal("/data/raster.xml", MiMapBasicUtility.GetTeltaTroDataFilePath((MapBasicEnums.TELTATRO_DATAFILE_PATH)3));
            MiMapBasicUtility.SetOperationProgressTaskBarActive("Clip");
            Assert.Equal(new[] { "RasterAddIn: Raster Operation Performed Named Clip" }, Host.LoggedEvents);
        }

        [Fact]
        public void WhatTheHostCantEvaluateGivesAnEmptyAnswerAndNoLicence()
        {
            // A reply that is not a number yields the no-licence kind. An expression with no
            // primed reply evaluates to an empty string.
            Reply("GetLicenseKind()", "unreadable");

            Assert.Equal(string.Empty, MiMapBasicUtility.EvalMapBasicCommand("NoSuchFunction()"));
            Assert.Equal(MapBasicEnums.LICENSE_KIND.LICENSE_KIND_NOLICENSE, MiMapBasicUtility.GetLicenseKind());
        }
    }
}
