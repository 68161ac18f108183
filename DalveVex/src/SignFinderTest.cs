/*
 * Measures how highly SignFinder ranks known correct signs for sample SWML drawings.
 * TestWithSampleList reads a list file in which each line names a sample folder and one or more
 * correct ids. For each id it calls Test, which looks up every .swml file in the folder and
 * returns one result per file in file order. For each file it keeps the result with the best
 * similarity, then counts top-1/5/10/20 hits per line. The report gives the per-line results,
 * macro and micro averages, and the elapsed time. Test sets the static SignFinder.IntegrateArrows
 * before each run.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Diagnostics;

namespace DalveVex
{
	class SignFinderTest
	{
		//======================================================================

		public static bool UseSampleListFile { get; set; }

		//======================================================================

		public static string TestWithSampleList(string sampleListFile, int lowestOrder, bool integrateArrows)
		{
			string result = "";
			List<ResultStat> resultStats = new List<ResultStat>();
			// Sample folders are resolved against the directory that holds the list file.
			string dir = Directory.GetParent(sampleListFile).FullName;

			Stopwatch sw = new Stopwatch();
			sw.Start();

			if (File.Exists(sampleListFile) && Directory.Exists(dir))
			{
				using (StreamReader sr = new StreamReader(sampleListFile))
				{
					string[] lines = sr.ReadToEnd().Split(new string[] {"\r\n", "\n"},
														StringSplitOptions.None);
					foreach (string t in lines)
					{
						string line = t.Trim();
						// Text after '#' is dropped. Items are split on single spaces, so a line
						// like "hello a 123 456" names folder "hello" (or "hello_a") and the ids
						// 123 and 456.
						int pos = line.IndexOf("#");
						if (pos >= 0){ line = line.Substring(0, pos).Trim(); }
						string[] items = line.Split(' ');
						List<int> correctIDs = new List<int>();
						// A line needs a third item, and is skipped when none of the items from
						// the third onward parse as int.
						if (items.Length >= 3)
						{
							//----------------------------------------------------
							// 試験手話ファイルフォルダを検索し、正解 ID(grID,spellingID)を抽出
							for (int j = 2; j < items.Length; j++)
							{
								if (int.TryParse(items[j], out int id))
								{
									correctIDs.Add(id);
								}
							}
							string sampleFolder = dir + "\\" + items[0];
							if (!Directory.Exists(sampleFolder))
								sampleFolder += "_" + items[1];
							if (correctIDs.Count > 0 && Directory.Exists(sampleFolder))
							{
								string[] sampleFiles = Directory.GetFiles(sampleFolder, "*.swml");
								// Test reloads the signs from the DB on each call. Where the
								// arrays line up, each file keeps the result with the higher
								// similarity, not the better rank. Example: id 123 at similarity
								// 0.8 and rank 3 beats id 456 at 0.7 and rank 1, so rank 3 is
								// reported.
								SignFinderTestResult[] results = Test(sampleFiles, correctIDs[0], lowestOrder, integrateArrows);
								for (int i = 1; i < correctIDs.Count; i++)
								{
									SignFinderTestResult[] r = Test(sampleFiles, correctIDs[i], lowestOrder, integrateArrows);
									for (int j = 0; j < sampleFiles.Length; j++)
									{
										if (r[j].Similarity > results[j].Similarity)
										{ results[j] = r[j]; }
									}
								}
								ResultStat resultStat = new ResultStat();
								// The header shows items[2] as written, even when that token is
								// not a number.
								string head = "[" + items[0] + " " + items[1] + ", #" + items[2] + "]";
								result += head + Environment.NewLine;
								resultStat.head = head;
								foreach (SignFinderTestResult r in results)
								{
									result += r.Order + ", " +
										r.Similarity.ToString("0.000") + ", " +
										r.SwmlFileName + " (" +
										r.LastWriteTime + ")" + Environment.NewLine;
									resultStat.count++;
									// An order of -1 means the id was not found. Such files count
									// toward count but toward no hit. The hit counts are
									// cumulative, so a rank of 1 adds to all four.
									if (r.Order >= 0)
									{
										if (r.Order == 1) resultStat.top1Count++;
										if (r.Order <= 5) resultStat.top5Count++;
										if (r.Order <= 10) resultStat.top10Count++;
										if (r.Order <= 20) resultStat.top20Count++;
									}
								}
								result += Environment.NewLine;
								// Rates are hits divided by the number of .swml files. A folder
								// with no such files gives a count of 0, and each rate is then
								// NaN.
								resultStat.top1Rate = (double)resultStat.top1Count / resultStat.count;
								resultStat.top5Rate = (double)resultStat.top5Count / resultStat.count;
								resultStat.top10Rate = (double)resultStat.top10Count / resultStat.count;
								resultStat.top20Rate = (double)resultStat.top20Count / resultStat.count;
								resultStats.Add(resultStat);
							}
						}
					}
				}
			}
			sw.Stop();

			result += @"-----------------------" + Environment.NewLine;
			result += @"sign, count, top1, top5, top10, top20" + Environment.NewLine;
			foreach (ResultStat rs in resultStats)
			{
				result += rs.head + " " +
					rs.count + ", " +
					rs.top1Count + " (" + rs.top1Rate.ToString("P") + "), " +
					rs.top5Count + " (" + rs.top5Rate.ToString("P") + "), " +
					rs.top10Count + " (" + rs.top10Rate.ToString("P") + "), " +
					rs.top20Count + " (" + rs.top20Rate.ToString("P") + ")" +
					Environment.NewLine;
			}
			//----- マクロ平均 -----
			double top1 = 0, top5 = 0, top10 = 0, top20 = 0;
			foreach (ResultStat rs in resultStats)
			{
				top1 += rs.top1Rate;
				top5 += rs.top5Rate;
				top10 += rs.top10Rate;
				top20 += rs.top20Rate;
			}
			// The macro average weights each line equally. Example: line A with 1 of 2 top-1 hits
			// (50%) and line B with 9 of 10 (90%) average to 70%.
			double avgTop1 = top1 / resultStats.Count;
			double avgTop5 = top5 / resultStats.Count;
			double avgTop10 = top10 / resultStats.Count;
			double avgTop20 = top20 / resultStats.Count;
			result += @"---- Rate (macro) average ----" + Environment.NewLine;
			result += "Top1: " + avgTop1.ToString("P") +
				", Top5: " + avgTop5.ToString("P") +
				", Top10: " + avgTop10.ToString("P") +
				", Top20: " + avgTop20.ToString("P") +
				Environment.NewLine;

			//----- マイクロ平均 -----
			int cnt = 0, ct1 = 0, ct5 = 0, ct10 = 0, ct20 = 0;
			foreach (ResultStat rs in resultStats)
			{
				cnt += rs.count;
				ct1 += rs.top1Count;
				ct5 += rs.top5Count;
				ct10 += rs.top10Count;
				ct20 += rs.top20Count;
			}
			// The micro average pools all files. For the same example it is 10 of 12, about 83.3%.
			double atop1 = (double)ct1 / cnt;
			double atop5 = (double)ct5 / cnt;
			double atop10 = (double)ct10 / cnt;
			double atop20 = (double)ct20 / cnt;
			result += @"---- Micro average ----" + Environment.NewLine;
			result += "Top1: " + atop1.ToString("P") +
				", Top5: " + atop5.ToString("P") +
				", Top10: " + atop10.ToString("P") +
				", Top20: " + atop20.ToString("P") +
				Environment.NewLine;

			// The stopwatch was stopped before the report was built, so the time covers reading
			// and testing only.
			result += sw.Elapsed.ToString();
			return result;
		}

		//======================================================================
		// テスト用サンプルファイルでテストを行う。
		//
		//		SignFinder.LookupJslJaDic を呼ぶと、一致率の大きい順にランキングされた結果が
		//		得られる。その中から目標手話の順位を求めている。
		//		順位は含まれていない場合は-1が入る。

		public static SignFinderTestResult[] Test(string[] sampleFiles, int correctSignID, int lowestOrder, bool integrateArrows)
		{
			// This static setting applies to every SignFinder, so it has to be set before the
			// lookups below.
			SignFinder.IntegrateArrows = integrateArrows;
			SignFinderTestResult[] results = new SignFinderTestResult[sampleFiles.Length];

			SignFinder finder = new SignFinder();
			finder.LoadSignsFromDb();
			for (int i = 0; i < sampleFiles.Length; i++)
			{
				using (StreamReader sr = new StreamReader(sampleFiles[i]))
				{
					Sign sign = Sign.SignFromSwmlString(sr.ReadToEnd());
					// Each sample is aligned to a 150×150 box before lookup.
					sign.Align(150, 150);

					// The ranked results are searched for the correct id. The reported order comes
					// from the entry's Ranking, not its index in the list.
					List<SFResult> results1 = finder.LookupJslJaDic(sign, lowestOrder);

					// These defaults remain when the correct id is absent from the results.
					int ranking = -1;
					double similarity = 0;

					for (int j = 0; j < results1.Count; j++)
					{
						if (results1[j].SignID == correctSignID)
						{
							ranking = results1[j].Ranking;
							similarity = results1[j].Similarity;
							break;
						}
					}
					SignFinderTestResult r = new SignFinderTestResult(
														Path.GetFileName(sampleFiles[i]),
														File.GetLastWriteTime(sampleFiles[i]),
														ranking,
														similarity);
					results[i] = r;
				}
			}
			return results;
		}

		//======================================================================

		private class ResultStat
		{
			/// <summary>
			/// Holds the counters for one list line. The rates are filled in after every file of
			/// that line has been counted.
			/// </summary>
			public string head = "";
			public int count = 0;
			public int top1Count = 0;
			public int top5Count = 0;
			public int top10Count = 0;
			public int top20Count = 0;
			public double top1Rate = 0;
			public double top5Rate = 0;
			public double top10Rate = 0;
			public double top20Rate = 0;
		}
	}
}
