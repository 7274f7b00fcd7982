using System;

namespace GP_PV1D{
	/// <summary>
	/// The OpenStreetMap page. The positions shown as markers, their order and the icon and focus
	/// names are the same as on the Yahoo! page, so they come from Map_YahooJapan; only the page
	/// differs. Every page function has the name and arguments that MainForm passes.
	/// </summary>
	public class Map_OpenStreetMap : Map_YahooJapan{
		private string dir;
		public Map_OpenStreetMap(){
			dir = AppDomain.CurrentDomain.BaseDirectory;
		}
		public string GetHTML(int argwidth, int argheight, string argserver){
			// A nonpositive size returns "ERROR", as the Yahoo! page does.
			if(argwidth <= 0){
				return "ERROR";
			}
			if(argheight <= 0){
				return "ERROR";
			}
			// The server is a tile template in which Leaflet itself replaces {z}, {x} and {y}. As
			// on the Yahoo! page, every function defers its work with setTimeout, so calls queue
			// behind the map setup in onload.
			return @"<!DOCTYPE html>
<html>
<head>
<title>GP-PV1D</title>
<style type=""text/css"">
body {
	margin : 0px;
	padding : 0px;
}
</style>
<link rel=""stylesheet"" href=""https://unpkg.com/leaflet@1.9.4/dist/leaflet.css"" />
<script type=""text/javascript"" charset=""utf-8"" src=""https://unpkg.com/leaflet@1.9.4/dist/leaflet.js""></script>
<script type=""text/javascript"">
var omap;
var marker = new Array();
var icon_normal_focus_off;
var icon_normal_focus_on;
var icon_emergency_focus_off;
var icon_emergency_focus_on;
var icon_invalid_focus_off;
var icon_invalid_focus_on;
var icon_group_normal;
var icon_group_invalid;

window.onload = function(){
	setTimeout(function(){
		omap = L.map(""map"", { scrollWheelZoom : true, dragging : true });
		L.tileLayer(""" + argserver + @""", {
			maxZoom : 19,
			attribution : '&copy; <a href=""https://www.openstreetmap.org/copyright"">OpenStreetMap</a> contributors'
		}).addTo(omap);
		L.control.scale().addTo(omap);
		omap.setView([35.6851, 139.7528], " + Utility.GetZoomLevel_OSM(45.5578, 153.9806, 20.4252, 122.9336, argwidth, argheight, false) + @");

		icon_normal_focus_off = L.icon({ iconUrl : ""file:///" + dir.Replace('\\','/') + @"/images/marker_normal.png"" });
		icon_normal_focus_on = L.icon({ iconUrl : ""file:///" + dir.Replace('\\','/') + @"/images/marker_normal_selected.png"" });
		icon_emergency_focus_off = L.icon({ iconUrl : ""file:///" + dir.Replace('\\','/') + @"/images/marker_emergency.png"" });
		icon_emergency_focus_on = L.icon({ iconUrl : ""file:///" + dir.Replace('\\','/') + @"/images/marker_emergency_selected.png"" });
		icon_invalid_focus_off = L.icon({ iconUrl : ""file:///" + dir.Replace('\\','/') + @"/images/marker_invalid.png"" });
		icon_invalid_focus_on = L.icon({ iconUrl : ""file:///" + dir.Replace('\\','/') + @"/images/marker_invalid_selected.png"" });
		icon_group_normal = L.icon({ iconUrl : ""file:///" + dir.Replace('\\','/') + @"/images/marker_group_normal.png"" });
		icon_group_invalid = L.icon({ iconUrl : ""file:///" + dir.Replace('\\','/') + @"/images/marker_group_invalid.png"" });
	}, 0);
}

function resize(argwidth, argheight){
	setTimeout(function(){
		var mapelement = document.getElementById(""map"");
		mapelement.style.width = argwidth + ""px"";
		mapelement.style.height = argheight + ""px"";
		omap.invalidateSize();
	}, 0);
}

function move(arglatitude, arglongitude){
	setTimeout(function(){
		omap.panTo([parseFloat(arglatitude), parseFloat(arglongitude)]);
	}, 0);
}

function setzoom(argzoom){
	setTimeout(function(){
		omap.setZoom(parseInt(argzoom));
	}, 100);
}

function clear(){
	setTimeout(function(){
		for(var i = 0; i < marker.length; i++){
			omap.removeLayer(marker[i]);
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

		marker.push(L.marker([parseFloat(arglatitude), parseFloat(arglongitude)], { icon : tmpicon }).bindPopup(arglabel));
		marker[marker.length - 1].addTo(omap);
	}, 0);
}

function set_icon(argnum, argicon){
	setTimeout(function(){
		if(argnum < marker.length) {
			marker[argnum].setIcon(window[argicon]);
		}
	}, 0);
}

function set_icon_normal_focus_on(argnum){
	set_icon(argnum, ""icon_normal_focus_on"");
}

function set_icon_normal_focus_off(argnum){
	set_icon(argnum, ""icon_normal_focus_off"");
}

function set_icon_invalid_focus_on(argnum){
	set_icon(argnum, ""icon_invalid_focus_on"");
}

function set_icon_invalid_focus_off(argnum){
	set_icon(argnum, ""icon_invalid_focus_off"");
}

function set_icon_emergency_focus_on(argnum){
	set_icon(argnum, ""icon_emergency_focus_on"");
}

function set_icon_emergency_focus_off(argnum){
	set_icon(argnum, ""icon_emergency_focus_off"");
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
	}
}
