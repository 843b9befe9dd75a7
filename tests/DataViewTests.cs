using System.Collections.Generic;
using Xunit;

namespace FenriTec.Tests
{
    public class DataViewTests
    {
        /// <summary>
        /// MainUI redraws the whole strip on every PropertyChanged, and DrawCanvas sets PointCount
        /// on each draw, so only a real change may raise it.
        /// </summary>
        [Fact]
        public void PointCountRaisesPropertyChangedOnlyWhenItChanges()
        {
            DataView dataView = new DataView();
            List<string> raised = new List<string>();
            dataView.PropertyChanged += (sender, e) => raised.Add(e.PropertyName);

            dataView.PointCount = 574;
            dataView.PointCount = 574;

            Assert.Equal(new[] { "PointCount" }, raised);
            Assert.Equal(574, dataView.PointCount);
        }
    }
}
