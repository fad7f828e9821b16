/*
 * Checks that GradientProgressBar keeps whatever is assigned to GradientColor1, GradientColor2,
 * Interval and Speed. Each property is set twice with different values and read back after each
 * set.
 */
using System.Drawing;
using MbUnit.Framework;

namespace Rentano.Utils.WaitMessage.Tests
{
	[TestsOn(typeof(GradientProgressBar))]
	[Author("Jan Nowak", "jan.nowak@mail.example")]
	[TestFixture]
	public class GradientProgressBarTests
	{
		/// <summary>
		/// Each property gets two different values, so a getter that returns a fixed default or the
		/// first assigned value fails the second assertion.
		/// </summary>
		[Test]
		public void Test()
		{
			// ARRANGE
			GradientProgressBar bar = new GradientProgressBar();

			// ACT	
			bar.GradientColor1 = Color.AliceBlue;
	
			// ASSERT
			Assert.AreEqual(Color.AliceBlue, bar.GradientColor1);

			// ACT
			bar.GradientColor1 = Color.Aqua;
			
			// ASSERT
			Assert.AreEqual(Color.Aqua, bar.GradientColor1);
			
			// ACT			
			bar.GradientColor2 = Color.AntiqueWhite;
			
			// ASSERT
			Assert.AreEqual(Color.AntiqueWhite, bar.GradientColor2);
			
			// ACT			
			bar.GradientColor2 = Color.Azure;
			
			// ASSERT
			Assert.AreEqual(Color.Azure, bar.GradientColor2);
			
			// ACT			
			bar.Interval = 2;
			
			// ASSERT
			Assert.AreEqual(2, bar.Interval);
			
			// ACT			
			bar.Interval = 5;
			
			// ASSERT
			Assert.AreEqual(5, bar.Interval);
			
			// ACT			
			bar.Speed = 4;
			
			// ASSERT
			Assert.AreEqual(4, bar.Speed);
			
			// ACT			
			bar.Speed = 7;
			
			// ASSERT
			Assert.AreEqual(7, bar.Speed);		
		}

	}
}
