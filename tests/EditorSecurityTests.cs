/*
 * Checks that EditorSecurity.GetLimit answers each listed asset type's limit (5, 15, 20 or 30),
 * and 10 for string, which is no asset type.
 */
using System;
using VeldaRia.ORKFramework;
using VeldaRia.ORKFramework.Editor;
using VeldaRia.ORKFramework.UI;
using Xunit;

namespace Elsewhere.Tests
{
	public class EditorSecurityTests
	{
		[Theory]
		[InlineData(typeof(ShopLayoutAsset), 5)]
		[InlineData(typeof(LogAsset), 15)]
		[InlineData(typeof(AreaAsset), 20)]
		[InlineData(typeof(AbilityAsset), 30)]
		[InlineData(typeof(string), 10)]
		public void GetLimitAnswersTheTierOfTheAssetType(Type type, int limit)
		{
			Assert.Equal(limit, EditorSecurity.GetLimit(type));
		}
	}
}
