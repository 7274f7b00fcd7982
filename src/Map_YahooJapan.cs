/*
 * Keeps an ordered list of positions to show on a map, builds the HTML page that displays the map,
 * and picks the page script function and icon names that match each position's state. GetHTML's
 * page defines script functions that add, clear, move, zoom and re-icon markers, and these are
 * called from outside the page with names from GetIconString, GetGroupIconString and
 * GetFocusString. A marker index in the page refers to the same position as a list index only if
 * markers were added in the same order as the AddPosition calls. Every list access holds
 * positionlistlock.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace GP_PV1D{
	public class Map_YahooJapan{
		/// <summary>
		/// Inserted into the query string of the map script URL that GetHTML's page loads.
		/// </summary>
		private string ApplicationID = "YOUR_YAHOO_APPLICATION_ID";
		private string dir;
		private List<PositionData> positionlist;
		private object positionlistlock = new object();
		public Map_YahooJapan(){
			lock(positionlistlock){
				positionlist = new List<PositionData>();
			}
			dir = AppDomain.CurrentDomain.BaseDirectory;
		}
		/// <summary>
		/// Only empties the list. Markers already on the page remain until the page's clear
		/// function runs.
		/// </summary>
		public void Clear(){
			lock(positionlistlock){
				positionlist.Clear();
			}
		}
		/// <summary>
		/// Appends, so the new position's index equals the previous GetPositionCount value. Adding
		/// the same object twice keeps both entries.
		/// </summary>
		public void AddPosition(PositionData argpositiondata){
			lock(positionlistlock){
				positionlist.Add(argpositiondata);
			}
		}
		/// <summary>
		/// Returns -1 for a position that is not in the list. If the same object was added more
		/// than once, returns the first index.
		/// </summary>
		public int GetPositionIndex(PositionData argpositiondata){
			lock(positionlistlock){
				return positionlist.IndexOf(argpositiondata);
			}
		}
		public int GetPositionCount(){
			lock(positionlistlock){
				return positionlist.Count;
			}
		}
		/// <summary>
		/// Returns the name of a page function that swaps one marker's icon. Emergency takes
		/// precedence over status 1, which takes precedence over normal, and argfocus picks the
		/// selected or plain image. An index at or past the end returns set_icon_dummy, which
		/// changes no marker.
		/// </summary>
		public string GetFocusString(int argindex, bool argfocus){
			lock(positionlistlock){
				if(argindex >= positionlist.Count){
					return "set_icon_dummy";
				}
				if(argfocus){
					if(positionlist[argindex].IsEmergency()){
						return "set_icon_emergency_focus_on";
					}
					if(positionlist[argindex].GetStatus() == 1){
						return "set_icon_invalid_focus_on";
					}
					return "set_icon_normal_focus_on";
				}
				else{
					if(positionlist[argindex].IsEmergency()){
						return "set_icon_emergency_focus_off";
					}
					if(positionlist[argindex].GetStatus() == 1){
						return "set_icon_invalid_focus_off";
					}
					return "set_icon_normal_focus_off";
				}
			}
		}
		/// <summary>
		/// Returns an icon name that the page's add function recognises, using the same emergency,
		/// status 1, normal order. An index past the end is drawn as invalid.
		/// </summary>
		public string GetIconString(int argindex){
			lock(positionlistlock){
				if(argindex >= positionlist.Count){
					return "icon_invalid_focus_off";
				}
				if(positionlist[argindex].IsEmergency()){
					return "icon_emergency_focus_off";	
				}
				if(positionlist[argindex].GetStatus() == 1){
					return "icon_invalid_focus_off";	
				}
				return "icon_normal_focus_off";
			}
		}
		/// <summary>
		/// Same choice for grouped markers, except that an emergency position uses the
		/// single-marker emergency icon, because the page defines no group emergency icon.
		/// </summary>
		public string GetGroupIconString(int argindex){
			lock(positionlistlock){
				if(argindex >= positionlist.Count){
					return "icon_group_invalid";
				}
				if(positionlist[argindex].IsEmergency()){
					return "icon_emergency_focus_off";	
				}
				if(positionlist[argindex].GetStatus() == 1){
					return "icon_group_invalid";	
				}
				return "icon_group_normal";
			}
		}
		/// <summary>
		/// Returns ERROR for a width or height of zero or less. Otherwise the map div is sized to
		/// exactly those pixels, and they also set the starting zoom.
		/// </summary>
		public string GetHTML(int argwidth, int argheight, PositionData argfocus = null){
			string returnstring;

			lock(positionlistlock){
				if(argwidth <= 0){
					return "ERROR";
				}
				if(argheight <= 0){
					return "ERROR";
				}
				returnstring = @"<!DOCTYPE html>
<html>
<head>
<title>GP-PV1D</title>
<style type=""text/css"">
body {
	margin : 0px;
	padding : 0px;
}
</style>
<script type=""text/javascript"" charset=""utf-8"" src=""https://map.yahooapis.jp/js/V1/jsapi?appid=" + ApplicationID + @"""></script>
<script type=""text/javascript"">
var ymap;
var marker = new Array();
var icon_normal_focus_off;
var icon_normal_focus_on;
var icon_emergency_focus_off;
var icon_emergency_focus_on;
var icon_invalid_focus_off;
var icon_invalid_focus_on;

window.onload = function(){
	setTimeout(function(){
		ymap = new Y.Map(""map"", {
			configure : {
				scrollWheelZoom : true,
				dragging : true,
				hybridPhoto : true
			}
		});

		ymap.addControl(new Y.ScaleControl());
		ymap.addControl(new Y.SliderZoomControlVertical());
		ymap.addControl(new Y.LayerSetControl());
		ymap.drawMap(new Y.LatLng(35.6851, 139.7528), " + Utility.GetZoomLevel_Yahoo(45.5578, 153.9806, 20.4252, 122.9336, argwidth, argheight, false) + @", Y.LayerSetId.NORMAL);

		icon_normal_focus_off = new Y.Icon(""file:///" + dir.Replace('\\','/') + @"/images/marker_normal.png"");
		icon_normal_focus_on = new Y.Icon(""file:///" + dir.Replace('\\','/') + @"/images/marker_normal_selected.png"");
		icon_emergency_focus_off = new Y.Icon(""file:///" + dir.Replace('\\','/') + @"/images/marker_emergency.png"");
		icon_emergency_focus_on = new Y.Icon(""file:///" + dir.Replace('\\','/') + @"/images/marker_emergency_selected.png"");
		icon_invalid_focus_off = new Y.Icon(""file:///" + dir.Replace('\\','/') + @"/images/marker_invalid.png"");
		icon_invalid_focus_on = new Y.Icon(""file:///" + dir.Replace('\\','/') + @"/images/marker_invalid_selected.png"");
		icon_group_normal = new Y.Icon(""file:///" + dir.Replace('\\','/') + @"/images/marker_group_normal.png"");
		icon_group_invalid = new Y.Icon(""file:///" + dir.Replace('\\','/') + @"/images/marker_group_invalid.png"");
	}, 0);
}

function resize(argwidth, argheight){
	setTimeout(function(){
		var mapelement = document.getElementById(""map"");
		mapelement.style.width = argwidth + ""px"";
		mapelement.style.height = argheight + ""px"";
		ymap.updateSize();
	}, 0);
}

function move(arglatitude, arglongitude){
	setTimeout(function(){
		ymap.panTo(new Y.LatLng(arglatitude, arglongitude), false);
	}, 0);
}

function setzoom(argzoom, arglatitude, arglongitude){
	setTimeout(function(){
		ymap.setZoom(argzoom, false, new Y.LatLng(arglatitude, arglongitude), true);
	}, 100);
}

function clear(){
	setTimeout(function(){
		for(var i = 0; i < marker.length; i++){
			ymap.removeFeature(marker[i]);
		}
		marker = new Array();
	}, 0);
}

function add(arglatitude, arglongitude, arglabel, argicon){
	setTimeout(function(){
		var tmpicon;

		if(argicon == ""icon_group_normal""){
			tmpicon = icon_group_normal;
		}
		else if(argicon == ""icon_group_invalid""){
			tmpicon = icon_group_invalid;
		}
		else if(argicon == ""icon_emergency_focus_off""){
			tmpicon = icon_emergency_focus_off;
		}
		else if(argicon == ""icon_invalid_focus_off""){
			tmpicon = icon_invalid_focus_off;
		}
		else{
			tmpicon = icon_normal_focus_off;
		}

		marker.push(
			new Y.Marker(
				new Y.LatLng(arglatitude, arglongitude),
				{
					title : arglabel,
					icon : tmpicon
				}
			)
		);

		ymap.addFeature(marker[marker.length - 1]);
	}, 0);
}

function set_icon_normal_focus_on(argnum){
	setTimeout(function(){
		if(argnum < marker.length) {
			marker[argnum].setIcon(icon_normal_focus_on);
		}
	}, 0);
}

function set_icon_normal_focus_off(argnum){
	setTimeout(function(){
		if(argnum < marker.length) {
			marker[argnum].setIcon(icon_normal_focus_off);
		}
	}, 0);
}

function set_icon_invalid_focus_on(argnum){
	setTimeout(function(){
		if(argnum < marker.length) {
			marker[argnum].setIcon(icon_invalid_focus_on);
		}
	}, 0);
}

function set_icon_invalid_focus_off(argnum){
	setTimeout(function(){
		if(argnum < marker.length) {
			marker[argnum].setIcon(icon_invalid_focus_off);
		}
	}, 0);
}

function set_icon_emergency_focus_on(argnum){
	setTimeout(function(){
		if(argnum < marker.length) {
			marker[argnum].setIcon(icon_emergency_focus_on);
		}
	}, 0);
}

function set_icon_emergency_focus_off(argnum){
	setTimeout(function(){
		if(argnum < marker.length) {
			marker[argnum].setIcon(icon_emergency_focus_off);
		}
	}, 0);
}

function set_icon_dummy(argnum){
	
}
</script>
</head>
<body>
<div id=""map"" style=""width:" + argwidth.ToString() + "px; height:" + argheight.ToString() + @"px""></div>
</body>
</html>
";
			}
			return returnstring;
		}
	}
}
