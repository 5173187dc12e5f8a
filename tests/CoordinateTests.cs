/*
 * Checks how the utility reads and converts clicked points and map coordsys through the host.
 * Every test starts with a session coordsys, a front window 3 whose coordsys differs from it, and
 * prepared answers both for the clicked point and for a converted point object. Most assertions
 * are on Host.Commands, the text the utility asked the host to run, which shows the order of
 * switching coordsys, creating a point and switching back. Because expressions must match the
 * prepared ones except for white space and case, a change in how the utility words a query makes
 * the host throw.
 */
using System;
using System.Globalization;
using System.Linq;
using Xunit;

namespace TeltaTro.RasterEngine.OM.Tests
{
    public class CoordinateTests : HostTest
    {
        private const string Session = "CoordSys Earth Projection 1, 104";
        private const string Mapper = "CoordSys Earth Projection 8, 104, \"m\", 0, 0, 0.9996, 500000, 0";

        public CoordinateTests()
        {
            Reply("SessionInfo(1)", Session);
            Reply("FrontWindow()", "3");
            Reply("MapperInfo(3, 17)", Mapper);
            // The clicked point is asked for as CommandInfo(1) and CommandInfo(2), formatted to
            // fifteen decimals, and these answers come back as strings.
            Reply("FORMAT$(CommandInfo(1),\".###############\")", "12.5");
            Reply("FORMAT$(CommandInfo(2),\".###############\")", "45.25");
            // The converted point pto answers 3.5 and 51.5, unlike the clicked answers, so each
            // assertion shows which path was taken.
            Reply("ObjectGeography(pto,1)", "3.5");
            Reply("ObjectGeography(pto,2)", "51.5");
        }

        [Fact]
        public void ClickedCoordinatesAreReadInTheWindowsCoordsysAndTheSessionsIsSetBack()
        {
            Assert.Equal(new[] { "12.5", "45.25" }, new MiMapBasicUtility().GetClickedCoordinates());
            // Exactly two commands are expected: the switch to the front window's coordsys wrapped
            // in Run Command, then the session's coordsys from SessionInfo(1) set back.
            Assert.Equal(new[] { "Run Command \"Set Coordsys Window FrontWindow()\"", "Set " + Session }, Host.Commands);
        }

        [Fact]
        public void ClickedCoordinatesForRasterAreConvertedOnlyToAnotherCoordsys()
        {
            Assert.Equal(new[] { "3.5", "51.5" }, MiMapBasicUtility.GetClickedCoordinatesForRaster(Session, 1.5, 2.5));
            // With a target coordsys that differs from the window's, the point 1.5, 2.5 is created
            // in the window's coordsys and read back in the target's; one multi-line command
            // prepares pto, and the next two drop it and restore the session.
            Assert.Equal($"Set {Mapper}\nDim pto as object\npto = CreatePoint(1.5, 2.5)\nSet {Session}", Host.Commands[0]);
            Assert.Equal(new[] { "UnDim pto", "Set " + Session }, Host.Commands.Skip(1));
            // When the target is the window's own coordsys, no point is converted and the clicked
            // answers come back.
            Assert.Equal(new[] { "12.5", "45.25" }, MiMapBasicUtility.GetClickedCoordinatesForRaster(Mapper, 1.5, 2.5));
            // With the last argument false, the given x and y come back unchanged.
            Assert.Equal(new[] { "1.5", "2.5" }, MiMapBasicUtility.GetClickedCoordinatesForRaster(Mapper, 1.5, 2.5, false));
        }

        [Fact]
        public void NonEarthCoordsysWithoutBoundsGetsThem()
        {
            MiMapBasicUtility.ConvertPointToRasterCoordsys("CoordSys NonEarth Units \"m\"", Session, 1, 2);

            // A NonEarth clause without Bounds gets bounds of minus and plus 1,000,000 on both
            // axes before it is set.
            Assert.StartsWith("Set CoordSys NonEarth Units \"m\" Bounds (-1000000,-1000000) (1000000,1000000)\n", Host.Commands[0]);
        }

        [Fact]
        public void MapperCoordinateSystemIsTheFrontWindowsAndNeedsOne()
        {
            Assert.Equal(Mapper, MiMapBasicUtility.GetMapperCoordinateSystem());

            // An answer of 0 means there is no front window, and the call throws a plain Exception
            // with that message.
            Reply("FrontWindow()", "0");
            Assert.Equal("There is no front map window.", Assert.Throws<Exception>(() => MiMapBasicUtility.GetMapperCoordinateSystem()).Message);
        }

        [Fact]
        public void ProjectionIsNamedByTheHostWithQuotesDoubledOrFallsBackToTheClause()
        {
            // The clause goes into CoordSysName$ inside quotes, with a space on each side and each
            // inner quote doubled, so "m" becomes ""m"".
            Reply("CoordSysName$(\" CoordSys Earth Projection 8, 104, \"\"m\"\", 0, 0, 0.9996, 500000, 0 \")", "UTM Zone 31");

            Assert.Equal("UTM Zone 31", MiMapBasicUtility.SelectProjectionInfo(Mapper));
            // Session has no prepared CoordSysName$ answer, so the host throws for it; the
            // expected result is the clause unchanged.
            Assert.Equal(Session, MiMapBasicUtility.SelectProjectionInfo(Session));
        }

        [Fact]
        public void CrossSectionPointsAreTheNodesOfTheDrawnPolylineOnly()
        {
            // The expected node expressions use the installed UI culture's decimal separator
            // between the two runs of # signs.
            var format = "\"##############" + CultureInfo.InstalledUICulture.NumberFormat.NumberDecimalSeparator + "###############\"";
            Reply("str$(aPline)", "Polyline");
            // Attribute 22 answers two nodes; nodes 1 and 2 of section 1 then answer (10, 20) and
            // (20, 40).
            Reply("ObjectInfo (aPline, 22)", "2");
            for (var node = 1; node <= 2; node++)
            {
                Reply($"format$(ObjectNodeX(aPline,1,{node}),{format})", (node * 10).ToString());
                Reply($"format$(ObjectNodeY(aPline,1,{node}),{format})", (node * 20).ToString());
            }

            var points = MiMapBasicUtility.InteractiveCrossSectionPolyLinePoints();

            Assert.Equal(new[] { "10 20", "20 40" }, points.Select(p => p.X + " " + p.Y));
            Assert.Equal("Set " + Session, Host.Commands.Last());
            // A drawn object whose str$ is not Polyline gives no points at all.
            Reply("str$(aPline)", "Region");
            Assert.Empty(MiMapBasicUtility.InteractiveCrossSectionPolyLinePoints());
        }
    }
}
