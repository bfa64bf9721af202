/*
 * Turns lines of a CSV text resource into textViewControlData pages. setDecode starts at the first
 * line whose id field matches and keeps each following line whose id is empty or the same. It
 * stops at the next different id. setDecodeLine splits each chosen line into fields, and
 * splitPositions fills in a picture's placement.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Globalization;
using System;
using UnityEngine;

using UnityEngine.UI;
using UnityEngine.Events;

public class textViewCsvDecoder 
{
	public	string	loadPath;
	
		// 初期位置 特殊
		private	string[]			initPos = new string[]{ "440x0x0x1x1x1", "340x0x0x1x1x1", "240x0x0x1x1x1", "140x0x0x1x1x1",
				"0x0x0x1x1x1", "-140x0x0x1x1x1", "-240x0x0x1x1x1", "-340x0x0x1x1x1", "-440x0x0x1x1x1" };

    //--ファイルを開く
	public void setDecode( List<textViewControlData> ar, string fn, string id )
	{
		bool	fir = false;
		
						TextAsset textFile = Resources.Load( fn ) as TextAsset;
						char[] charSeparators = new char[] {'\r', '\n'};
						// Splitting on both \r and \n leaves an empty string between the two
						// characters of a CRLF ending, and the check below skips it.
						string[] vals = textFile.text.Split( charSeparators );
						string	idbuf = string.Empty;
						foreach ( string ln in vals )
						{
										// Any line containing // anywhere, even inside its text,
										// is skipped.
										if ( ln != string.Empty && ln.IndexOf( "//" ) == -1 )
										{
															string	idsel = ln.Split(',')[0].Replace("\"",string.Empty);
															if ( idsel != string.Empty )
															{
																				if ( idsel == id && !fir )
																				{
																								idbuf = idsel;
																								fir = true;
																				}
																				else if ( idbuf != idsel & fir )
																				{
																								break;
																				}
															}
															if ( fir )
															{
																				ar.Add( setDecodeLine( ln ) );
															}
										}
						}
	}
	
	public textViewControlData setDecodeLine( string ln )
	{
						textViewControlData	d = new textViewControlData();
						
						// コンマ分離　ダブルは除外
						Match mc = Regex.Match( ln, @"^(?:(?<=^|,)(""(?:""""|[^""])*""|[^,""]*)(?:,|$))*$" );
						List<string> csvValues = new System.Collections.Generic.List<string>();
						foreach (Capture capture in mc.Groups[1].Captures)
						{
										string v = capture.Value;
										if (v.StartsWith(@""""))
													 v = v.Substring(1, v.Length - 2).Replace(@"""""", @"""");
										csvValues.Add(v);
						}
						
						// パラメーター設定
						d.image[0].image = csvValues[1];
						if ( csvValues[2] != string.Empty )
							splitPositions( d.image[0], csvValues[2] );
						d.image[1].image = csvValues[3];
						if ( csvValues[4] != string.Empty )
							splitPositions( d.image[1], csvValues[4] );
						d.image[2].image = csvValues[5];
						if ( csvValues[6] != string.Empty )
							splitPositions( d.image[2], csvValues[6] );
						d.sound = csvValues[7];
						d.name = csvValues[8];
						d.text = csvValues[9];
						return d;
	}
	
	private void splitPositions( textViewControlData.textViewControlDataImage p, string s )
	{
						// The format is posX x posY x scaleX x scaleY x rot, separated by 'x'; for
						// example "100x0x1x1x45" puts the picture at x 100 with a 45 degree turn.
						// float.Parse uses the invariant culture.
						string[]	vls = s.Split( new char[] { 'x' } );
						p.pos = new Vector3( float.Parse( vls[0], CultureInfo.InvariantCulture ), float.Parse( vls[1], CultureInfo.InvariantCulture ), 0f );
						p.scale = new Vector3( float.Parse( vls[2], CultureInfo.InvariantCulture ), float.Parse( vls[3], CultureInfo.InvariantCulture ), 0f );
						p.rot = float.Parse( vls[4], CultureInfo.InvariantCulture );
						// posover tells textViewControl to apply the parsed values.
						p.posover = true;
	}
}
