/*
 * Moves markers and swaps background images in a fixed set of tutorial steps. Apply builds a fresh
 * list of Replace entries from the Fixes methods and applies each one to the tutorial at its
 * index. A Replace can overwrite the image in bgimage slot 0 and move chosen bgimage entries to
 * screen coordinates, carrying any movement path along by the same offset. The Export overloads
 * turn tutorial data into tab-indented text lines, and the two writers save those lines, or the
 * window texts, as files beside the game's data folder.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace UIMod
{
    public static class TutorialFix
    {
        private const int CircleMargin = 35;

        /// <summary>
        /// Pixel coordinates measured from the top-left corner of a 720-pixel-tall screen, as
        /// FixMarker reads them.
        /// </summary>
        private readonly struct Position
        {
            public readonly int X;
            public readonly int Y;

            public Position(int x, int y)
            {
                X = x;
                Y = y;
            }
        }

        /// <summary>
        /// Tutorial is an index into the list passed to Apply, and Markers maps bgimage indices to
        /// target positions.
        /// </summary>
        private class Replace
        {
            public readonly int Tutorial;
            
            public readonly string Image;

            /// <summary>
            /// Assigning the same key twice keeps only the last position; keys must be valid
            /// indices into that tutorial's bgimage, or indexing throws.
            /// </summary>
            public readonly Dictionary<int, Position> Markers = new Dictionary<int, Position>();

            /// <summary>
            /// Shared by every Replace; it is fetched again from Camera.main whenever the stored
            /// reference is null or its camera was destroyed, since Unity's == treats destroyed
            /// objects as null.
            /// </summary>
            private static Camera camera;

            protected Camera Camera
            {
                get
                {
                    if (camera == null)
                    {
                        camera = Camera.main;
                    }
                    return camera;
                }
            }

            /// <summary>
            /// Position Y values are flipped against this height because Unity screen space starts
            /// at the bottom.
            /// </summary>
            private const float ScreenHeight = 720f;

            public Replace(int tutorial, string image = default)
            {
                Tutorial = tutorial;
                Image = image;
            }

            /// <summary>
            /// The image swap touches only slot 0, while the markers below are all keyed from 1
            /// upward.
            /// </summary>
            public void Apply(avgViewControlData tutorial)
            {
                if (!string.IsNullOrEmpty(Image))
                {
                    tutorial.bgimage[0].image = Image;
                }

                foreach (var fix in Markers)
                {
                    FixMarker(tutorial.bgimage[fix.Key], fix.Value);
                }
            }

            /// <summary>
            /// Converts the target to world space, passing the marker's own z as the depth
            /// argument, and writes back only x and y. Example: Position(849, 189) becomes screen
            /// point (849, 531). The old x and y are kept so a moving marker's path can be shifted
            /// by the same amount.
            /// </summary>
            private void FixMarker(avgViewImageData marker, Position position)
            {
                var newPosition = Camera.ScreenToWorldPoint(new Vector3(position.X, ScreenHeight - position.Y, marker.transform.position.z));
                var oldPosition = new Vector2(marker.transform.position.x, marker.transform.position.y);
                marker.transform.position.x = newPosition.x;
                marker.transform.position.y = newPosition.y;

                if (IsMoving(marker))
                {
                    var diff = new Vector2(marker.transform.position.x - oldPosition.x, marker.transform.position.y - oldPosition.y);
                    FixMovement(marker, diff);
                }
            }

            /// <summary>
            /// Adds the start offset to every move step so the animation keeps its shape; a marker
            /// moved from x 1.0 to 2.5 gets 1.5 added to each moveData x.
            /// </summary>
            private void FixMovement(avgViewImageData view, Vector2 diff)
            {
                foreach (var move in view.moveData)
                {
                    move.transform.position.x += diff.x;
                    move.transform.position.y += diff.y;
                }
            }

            /// <summary>
            /// Only the first moveData entry decides: an empty list or a zero moveTime counts as
            /// not moving.
            /// </summary>
            private bool IsMoving(avgViewImageData view)
            {
                return view.moveData.Count > 0 && view.moveData[0].moveTime > 0
                    // HideUp & HideDown use moveTime to calculate show time. They don't actually move.
                    && view.moveData[0].moveMode != moveType.HideUp && view.moveData[0].moveMode != moveType.HideDown;
            }
        }

        /// <summary>
        /// Builds a new list on each call; no tutorial index repeats across the groups, so the
        /// order in which fixes run does not change the result.
        /// </summary>
        private static List<Replace> GetFixes()
        {
            var fixes = new List<Replace>();
            Fixes01_2(fixes);
            Fixes02_4(fixes);
            Fixes02_5(fixes);
            Fixes02_6(fixes);
            Fixes03_3(fixes);
            return fixes;
        }

        private static void Fixes01_2(List<Replace> fixes)
        {
            {
                var replace = new Replace(31);
                replace.Markers[1] = new Position(849, 189);
                replace.Markers[2] = new Position(814, 154);
                fixes.Add(replace);
            }

            {
                // Markers 1 and 3 share one target and 2 and 4 another, so both pairs land on the
                // same two screen points.
                var replace = new Replace(34);
                replace.Markers[1] = new Position(779, 189);
                replace.Markers[2] = new Position(814, 154);
                replace.Markers[3] = new Position(779, 189);
                replace.Markers[4] = new Position(814, 154);
                fixes.Add(replace);
            }

            {
                var replace = new Replace(35);
                replace.Markers[1] = new Position(590, 270);
                fixes.Add(replace);
            }

            // Image-only fix with no markers, so Apply just swaps slot 0's image.
            fixes.Add(new Replace(36, "advImages/tutorial_043"));

            {
                var replace = new Replace(37, "advImages/tutorial_043");
                replace.Markers[1] = new Position(90, 380);
                fixes.Add(replace);
            }

            fixes.Add(new Replace(38, "advImages/tutorial_043"));
            fixes.Add(new Replace(39, "advImages/tutorial_043"));
            fixes.Add(new Replace(40, "advImages/tutorial_043"));

            {
                var replace = new Replace(41);
                replace.Markers[1] = new Position(170, 92);
                fixes.Add(replace);
            }
            
        }

        private static void Fixes02_4(List<Replace> fixes)
        {
            {
                var replace = new Replace(142);
                replace.Markers[1] = new Position(725, 425);
                replace.Markers[2] = new Position(760, 390);
                fixes.Add(replace);
            }

            {
                var replace = new Replace(143);
                replace.Markers[1] = new Position(545, 435);
                replace.Markers[2] = new Position(510, 400);
                fixes.Add(replace);
            }

            {
                var replace = new Replace(145);
                replace.Markers[1] = new Position(805, 225);
                replace.Markers[2] = new Position(770, 190);
                fixes.Add(replace);
            }
        }

        private static void Fixes02_5(List<Replace> fixes)
        {
            {
                var replace = new Replace(153);
                replace.Markers[1] = new Position(960, 440);
                fixes.Add(replace);
            }

            {
                var replace = new Replace(154);
                replace.Markers[1] = new Position(775, 185);
                replace.Markers[2] = new Position(810, 150);
                fixes.Add(replace);
            }

            {
                var replace = new Replace(155);
                replace.Markers[1] = new Position(775, 185);
                replace.Markers[2] = new Position(810, 150);
                fixes.Add(replace);
            }

            {
                var replace = new Replace(156);
                replace.Markers[1] = new Position(505, 255);
                replace.Markers[2] = new Position(540, 220);
                fixes.Add(replace);
            }

            {
                var replace = new Replace(157);
                replace.Markers[1] = new Position(505, 255);
                replace.Markers[2] = new Position(540, 220);
                fixes.Add(replace);
            }
        }

        private static void Fixes02_6(List<Replace> fixes)
        {
           {
                var replace = new Replace(182);
                replace.Markers[1] = new Position(360, 510);
                fixes.Add(replace);
            }

            {
                var replace = new Replace(184);
                replace.Markers[1] = new Position(360, 545);
                fixes.Add(replace);
            }
        }

        private static void Fixes03_3(List<Replace> fixes)
        {
            fixes.Add(new Replace(220, "advImages/tutorial_052"));
        }

        /// <summary>
        /// Changes the given tutorials in place. A second call with the same camera finds each
        /// marker already in place, so the difference is zero and move paths are not shifted again.
        /// </summary>
        public static void Apply(List<avgViewControlData> tutorials)
        {
            var fixes = GetFixes();
            foreach (var fix in fixes)
            {
                fix.Apply(tutorials[fix.Tutorial]);
            }
        }

        /// <summary>
        /// Writes one entry per tutorial that has a window, prefixed with its list index.
        /// WriteAllLines adds its own line break after each embedded \r\n, leaving a blank line
        /// between entries.
        /// </summary>
        private static void ExportText(List<avgViewControlData> tutorials)
        {
            var lines = new List<string>();
            for (int i = 0; i < tutorials.Count; i++)
            {
                var view = tutorials[i].window;
                if (view != null)
                {
                    lines.Add($"{i} -> {view.text}\r\n##############\r\n");
                }
            }
            // GetDirectoryName of Application.dataPath is the folder that contains the data
            // folder, so the file is written next to it.
            File.WriteAllLines(Path.Combine(Path.GetDirectoryName(Application.dataPath), "tutorials.txt"), lines.ToArray());
        }

        /// <summary>
        /// Writes one tutorial_{i}.ini per tutorial into that same folder, overwriting existing
        /// files of the same name.
        /// </summary>
        private static void Export(List<avgViewControlData> tutorials)
        {
            for (int i = 0; i < tutorials.Count; i++)
            {
                File.WriteAllLines(Path.Combine(Path.GetDirectoryName(Application.dataPath), $"tutorial_{i}.ini"), Export(tutorials[i]).ToArray());
            }
        }

        /// <summary>
        /// Each nested call adds one tab. A bgimage entry listed at one tab has its fields at two
        /// tabs and its transform values at three; null prints a single null line at the current
        /// depth.
        /// </summary>
        private static List<string> Export(avgViewImageData data, string prefix = "\t")
        {
            if (data is null)
            {
                return new List<string> { $"{prefix}null" };
            }
            var exported = new List<string>();
            exported.Add($"{prefix}id: {data.id}");
            exported.Add($"{prefix}image: {data.image}");
            exported.Add($"{prefix}transform: ");
            exported.AddRange(Export(data.transform, prefix + "\t"));
            exported.Add($"{prefix}enable: {data.enable}");
            exported.Add($"{prefix}bill: {data.bill}");
            // Casting to Color32 prints byte channels from 0 to 255 instead of float components.
            exported.Add($"{prefix}color: {(Color32)data.color.toColor()}");
            exported.Add($"{prefix}moveData: ");
            exported.AddRange(Export(data.moveData, prefix + "\t"));
            return exported;
        }

        /// <summary>
        /// Numbers each move step by its list position before writing its fields one tab deeper.
        /// </summary>
        private static List<string> Export(List<avgViewImageMoveData> data, string prefix = "\t")
        {
            if (data is null)
            {
                return new List<string> { $"{prefix}null" };
            }
            var exported = new List<string>();
            for (int i = 0; i < data.Count; i++)
            {
                exported.Add($"{prefix}{i}:");
                exported.AddRange(Export(data[i], prefix + "\t"));
            }
            return exported;
        }

        private static List<string> Export(avgViewImageMoveData data, string prefix = "\t")
        {
            if (data is null)
            {
                return new List<string> { $"{prefix}null" };
            }
            var exported = new List<string>();
            exported.Add($"{prefix}transform: ");
            exported.AddRange(Export(data.transform, prefix + "\t"));
            exported.Add($"{prefix}color: {(Color32)data.color.toColor()}");
            exported.Add($"{prefix}moveMode: {data.moveMode}");
            exported.Add($"{prefix}moveTime: {data.moveTime}");
            exported.Add($"{prefix}moveDelay: {data.moveDelay}");
            exported.Add($"{prefix}moveLoop: {data.moveLoop}");
            exported.Add($"{prefix}moveNext: {data.moveNext}");
            return exported;
        }

        private static List<string> Export(TransformSerializer data, string prefix = "\t")
        {
            if (data is null)
            {
                return new List<string> { $"{prefix}null" };
            }
            var exported = new List<string>();
            exported.Add($"{prefix}position: {data.position.toVector3()}");
            exported.Add($"{prefix}scale: {data.scale.toVector3()}");
            exported.Add($"{prefix}rotation: {data.rotation.toVector3()}");
            return exported;
        }

        private static List<string> Export(List<avgViewImageData> data, string prefix = "\t")
        {
            if (data is null)
            {
                return new List<string> { $"{prefix}null" };
            }
            var exported = new List<string>();
            for (int i = 0; i < data.Count; i++)
            {
                exported.Add($"{prefix}{i}:");
                exported.AddRange(Export(data[i], prefix + "\t"));
            }
            return exported;
        }

        /// <summary>
        /// Light data is not expanded: a non-null value prints skip and null prints null.
        /// </summary>
        private static List<string> Export(avgViewLightData data, string prefix = "\t")
        {
            if (data is null)
            {
                return new List<string> { $"{prefix}null" };
            }
            return new List<string> { $"{prefix}skip" };
        }

        private static List<string> Export(avgViewTextData data, string prefix = "\t")
        {
            if (data is null)
            {
                return new List<string> { $"{prefix}null" };
            }
            var exported = new List<string>();
            exported.Add($"{prefix}text: {data.text}");
            exported.Add($"{prefix}name: {data.name}");
            exported.Add($"{prefix}textsize: {data.textsize}");
            exported.Add($"{prefix}textspeed: {data.textspeed}");
            exported.Add($"{prefix}textcolor: {(Color32)data.textcolor.toColor()}");
            exported.Add($"{prefix}namecolor: {(Color32)data.namecolor.toColor()}");
            exported.Add($"{prefix}faceimage: {data.faceimage}");
            exported.Add($"{prefix}fiximage: {data.fiximage}");
            exported.Add($"{prefix}windowimage: {data.windowimage}");
            exported.Add($"{prefix}faceimage_enable: {data.faceimage_enable}");
            exported.Add($"{prefix}fiximage_enable: {data.fiximage_enable}");
            exported.Add($"{prefix}windowimage_enable: {data.windowimage_enable}");
            return exported;
        }

        /// <summary>
        /// Same null-or-skip rule as the light overload.
        /// </summary>
        private static List<string> Export(avgViewAudioData data, string prefix = "\t")
        {
            if (data is null)
            {
                return new List<string> { $"{prefix}null" };
            }
            return new List<string> { $"{prefix}skip" };
        }

        private static List<string> Export(avgViewAnimeData data, string prefix = "\t")
        {
            if (data is null)
            {
                return new List<string> { $"{prefix}null" };
            }
            var exported = new List<string>();
            exported.Add($"{prefix}camera_anime: {data.camera_anime}");
            exported.Add($"{prefix}bg_anime: {data.bg_anime}");
            exported.Add($"{prefix}sprite_anime: {data.sprite_anime}");
            exported.Add($"{prefix}camera_anime_loop: {data.camera_anime_loop}");
            exported.Add($"{prefix}bg_anime_loop: {data.bg_anime_loop}");
            exported.Add($"{prefix}sprite_anime_loop: {data.sprite_anime_loop}");
            exported.Add($"{prefix}anime_wait: {data.anime_wait}");
            return exported;
        }

        private static List<string> Export(avgViewSelectData data, string prefix = "\t")
        {
            if (data is null)
            {
                return new List<string> { $"{prefix}null" };
            }
            var exported = new List<string>();
            exported.Add($"{prefix}id: {data.id}");
            exported.Add($"{prefix}text: {data.text}");
            exported.Add($"{prefix}jumplabel: {data.jumplabel}");
            exported.Add($"{prefix}enable: {data.enable}");
            return exported;
        }

        private static List<string> Export(List<avgViewSelectData> data, string prefix = "\t")
        {
            if (data is null)
            {
                return new List<string> { $"{prefix}null" };
            }
            var exported = new List<string>();
            for (int i = 0; i < data.Count; i++)
            {
                exported.Add($"{prefix}{i}:");
                exported.AddRange(Export(data[i], prefix + "\t"));
            }
            return exported;
        }

        private static List<string> Export(avgViewEffectsData data, string prefix = "\t")
        {
            if (data is null)
            {
                return new List<string> { $"{prefix}null" };
            }
            return new List<string> { $"{prefix}skip" };
        }

        private static List<string> Export(avgViewCallbackEventData data, string prefix = "\t")
        {
            if (data is null)
            {
                return new List<string> { $"{prefix}null" };
            }
            var exported = new List<string>();
            exported.Add($"{prefix}func: {data.func}");
            // The option and label entries are each joined with tabs onto a single line.
            exported.Add($"{prefix}option: {string.Join("\t", data.option.ToArray())}");
            exported.Add($"{prefix}returnType: {data.returnType}");
            exported.Add($"{prefix}label: {string.Join("\t", data.label.ToArray())}");
            exported.Add($"{prefix}testMode: {data.testMode}");
            return exported;   
        }

        /// <summary>
        /// Top-level section names have no indent and their contents start at one tab; the overload
        /// used for each field follows that field's declared type.
        /// </summary>
        private static List<string> Export(avgViewControlData tutorial)
        {
            var exported = new List<string>();
            if (tutorial is null)
            {
                exported.Add("null");
                return exported;
            }
            exported.Add("bg3dimage:");
            exported.AddRange(Export(tutorial.bg3dimage, "\t"));
            exported.Add("mainimage:");
            exported.AddRange(Export(tutorial.mainimage, "\t"));
            exported.Add("subimage:");
            exported.AddRange(Export(tutorial.subimage, "\t"));
            exported.Add("bgimage:");
            exported.AddRange(Export(tutorial.bgimage, "\t"));
            exported.Add("camrrapos:");
            exported.AddRange(Export(tutorial.camrrapos, "\t"));
            exported.Add("followCamera: " + tutorial.followCamera);
            exported.Add("lights:");
            exported.AddRange(Export(tutorial.lights, "\t"));
            exported.Add("window_enable: " + tutorial.window_enable);
            exported.Add("window:");
            exported.AddRange(Export(tutorial.window, "\t"));
            exported.Add("audio:");
            exported.AddRange(Export(tutorial.audio, "\t"));
            exported.Add("anime_enable: " + tutorial.anime_enable);
            exported.Add("anime:");
            exported.AddRange(Export(tutorial.anime, "\t"));
            exported.Add("select_enable: " + tutorial.select_enable);
            exported.Add("select:");
            exported.AddRange(Export(tutorial.select, "\t"));
            exported.Add("effect:");
            exported.AddRange(Export(tutorial.effect, "\t"));
            exported.Add("labelname: " + tutorial.labelname);
            exported.Add("jumpfile: " + tutorial.jumpfile);
            exported.Add("jumplabel: " + tutorial.jumplabel);
            exported.Add("jumpOtption: " + tutorial.jumpOtption);
            exported.Add("preEvent:");
            exported.AddRange(Export(tutorial.preEvent, "\t"));
            exported.Add("preWait: " + tutorial.preWait);
            exported.Add("postWait: " + tutorial.postWait);
            exported.Add("controlCut: " + tutorial.controlCut);
            exported.Add("fileTag: " + tutorial.fileTag);
            exported.Add("cutTag: " + tutorial.cutTag);
            exported.Add("subTitle: " + tutorial.subTitle);
            return exported;
        }
    }
}
