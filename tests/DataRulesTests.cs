// The rules the game rests on: CDataBase's CSV splitting and text lookup, the pool's reuse, CContainerUtil's per-frame cache.
using System.Linq;
using UnityEngine;
using Xunit;

public class DataRulesTests : GameTest
{
	[Theory]
	[InlineData("a,b\nc,d\n", "a|b|c|d")]
	[InlineData("\"x,y\",z\n", "x,y|z")]           // a comma inside quotes stays, the quotes go
	[InlineData("a,,b\n", "a||b")]                  // an empty cell is kept
	[InlineData("a,b", "a")]                        // no separator after the last cell: it is dropped
	public void CsvSplitsOnCommasAndNewlinesOutsideQuotes(string csv, string cells)
	{
		var split = typeof(CDataBase).Assembly.GetType("CCSV").GetMethod("SplitExludeQuotes");
		var got = (string[])split.Invoke(null, new object[] { csv, ',', '\n' });
		Assert.Equal(cells.Split('|'), got);
	}

	[Fact]
	public void TextComesFromTheLanguagesColumnAndAMissingKeySaysSo()
	{
		// key, a skipped column, then one column per enumLanguage in its order
		string row(string key, string text) => key + ",note," + string.Join(",", Enumerable.Range(0, 9).Select(i => text + i)) + "\n";
		Resources.Register("DataBase/text", new TextAsset("key,note,ko,en,br,fr,de,id,ru,es,th\n" + row("hello", "old") + row("hello", "hi") + row("count", "\"{0}, n\"")));
		CDataBase.text.Clear();
		CDataBase.skill.Clear();
		CDataBase.Init();   // a key twice: the later row, and the tables after it still load
		Assert.NotEmpty(CDataBase.skill);

		for (int i = 0; i < 9; i++)
		{
			CCommon.language = (enumLanguage)i;
			Assert.Equal("hi" + i, CDataBase.GetText("hello"));
			Assert.Equal("7, n" + i, CDataBase.GetText("count", 7));
		}
		Assert.Equal("키: nokey가 없습니다. 확인해주세요", CDataBase.GetText("nokey"));
	}

	[Fact]
	public void PoolHandsBackAnInactiveObjectBeforeMakingANewOne()
	{
		CObjectPool pool = CObjectPool.instance;
		GameObject prefab = StandIn.NewPrefab("pooled");
		GameObject a = pool.GetObject(prefab, Vector3.zero, Quaternion.identity);
		GameObject b = pool.GetObject(prefab, Vector3.zero, Quaternion.identity);
		Assert.NotSame(a, b);   // all in use: a new one

		a.SetActive(false);
		Assert.Same(a, pool.GetObject(prefab, new Vector3(1, 2, 0), Quaternion.identity));
		Assert.True(a.activeSelf);
		Assert.True(a.transform.position == new Vector3(1, 2, 0));

		Object.Destroy(b);      // a destroyed one is dropped, not handed out
		StandIn.Step();
		GameObject c = pool.GetObject(prefab, Vector3.zero, Quaternion.identity, 0.5f);
		Assert.True(c != null && c != a && !ReferenceEquals(c, b));
		StandIn.Wait(0.6f);     // the timed one goes back to the pool
		Assert.False(c.activeSelf);
		Assert.Same(c, pool.GetObject(prefab, Vector3.zero, Quaternion.identity));
	}

	[Fact]
	public void TagLookupsAreCachedForOneFrame()
	{
		GameObject[] first = CContainerUtil.FindGameObjectsWithTag("Monster");
		CUnitBase[] units = CContainerUtil.GetUnitBaseWithTag("Monster");
		GameObject m = new GameObject("m");
		m.tag = "Monster";
		Assert.Same(first, CContainerUtil.FindGameObjectsWithTag("Monster"));
		Assert.Same(units, CContainerUtil.GetUnitBaseWithTag("Monster"));
		Assert.DoesNotContain(m, first);

		StandIn.Step();
		Assert.Contains(m, CContainerUtil.FindGameObjectsWithTag("Monster"));
		Assert.NotSame(units, CContainerUtil.GetUnitBaseWithTag("Monster"));
	}
}
