/*
 * Walks a WaterStruct tree depth-first and flags any line whose DN size is above, or below, both
 * its parent and its child. Each child node is matched to a WLine by exact coordinates and mark.
 * The three overloads chain together: the first finds a starting line, the second adds the next
 * line, and the third compares each grandparent, parent and child and then recurses one level
 * down.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using CADLocation;
namespace ALRELIN._0._1
	{
	public partial class 水管识别 : Form , IMessageFilter
		{
		private void Interation ( WaterStruct wstr, List < WLine > lines, List < WLine > error_lines )
			{
			foreach ( WaterStruct son in wstr.Sons )
				{
				// A child with no matching line is skipped, and its subtree is never visited.
				WLine found = lines.Find ( wt => wt.Coord.X == son.Coord.X && wt.Coord.Y == son.Coord.Y && wt.DetectedMark == son.MarkValue );	

				if ( null != found )
					{
					Interation ( son , lines , found , error_lines );
					}
				}	
			}
		private void Interation ( WaterStruct wstr , List < WLine > lines , WLine parent , List<WLine> error_lines )
			{
			foreach ( WaterStruct son in wstr.Sons )
				{
				WLine found = lines.Find ( wt => wt.Coord.X == son.Coord.X && wt.Coord.Y == son.Coord.Y && wt.DetectedMark == son.MarkValue );

				if ( null != found )
					{
					Interation ( son , lines , parent , found,error_lines );
					}
				}
			}
		/// <summary>
		/// 递归检查管径异常的线条
		/// </summary>
		/// <param name="wstr">当前结构</param>
		/// <param name="lines">线条集合</param>
		/// <param name="grandparent">父级线条的父级</param>
		/// <param name="parent">父级线条</param>
		/// <param name="error_lines">记录错误线条</param>
		private void Interation ( WaterStruct wstr , List < WLine > lines , WLine grandparent , WLine parent , List<WLine> error_lines )
			{
			bool bool_temp = false;
			foreach ( WaterStruct son in wstr.Sons )
				{
				WLine found = lines.Find ( wt => wt.Coord.X == son.Coord.X && wt.Coord.Y == son.Coord.Y && wt.DetectedMark == son.MarkValue );
				bool_temp=false;
				if ( null != found )
					{
					// "DN100" becomes 100; a mark with no numeric remainder makes int.Parse throw.
					int grandennum = int.Parse ( grandparent.DetectedMark.Replace ( "DN" , "" ) );

					int son_num = int.Parse ( found.DetectedMark.Replace ( "DN" , "" ) );
					int si_num=int.Parse ( parent.DetectedMark.Replace ( "DN" , "" ) );

					// DN50, DN100, DN80 flags the parent; DN50, DN100, DN150 does not, and equal
					// sizes never flag.
					if ( grandennum<si_num && son_num<si_num )
						{
						bool_temp=true;
						}else if ( grandennum>si_num && son_num>si_num )
						{
						bool_temp=true;
						}
					}
				else
					{
					continue;
					}
				if (bool_temp)
					{
					// Coordinates plus mark identify a line, so a parent reached through several
					// children is added once.
					WLine lineexist = error_lines.Find ( wt => wt.Coord.X == parent.Coord.X && wt.Coord.Y == parent.Coord.Y && wt.DetectedMark == parent.DetectedMark );
						if (null== lineexist )error_lines.Add ( parent );
					}
					// Recurses whether or not the parent was flagged, so the parent becomes the
					// next grandparent.
					Interation ( son , lines , parent ,found,error_lines );
				}
			}
		}
	}
