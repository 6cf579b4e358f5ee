/*
 * Static helpers used across the game: type lookup by name, angle interpolation that takes the
 * short way round 360 degrees, UI hit tests at a screen point through the current EventSystem,
 * GZip plus Base64 string compression, and nested helpers for picking a random argument and
 * invoking optional callbacks. Apart from one cached regex evaluator, every helper is stateless,
 * so they can be called in any order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Text;
using System.Text.RegularExpressions;
using DG.Tweening;
using FluorineFx.AMF3;
using UnityEngine;
using UnityEngine.EventSystems;
using Debug = UnityEngine.Debug;
using Random = UnityEngine.Random;

namespace M.Common
{
    public static class Util
    {
        /// <summary>
        /// Asks each loaded assembly in turn and returns the first match, or null when none has it;
        /// the name must be namespace-qualified, as Assembly.GetType expects.
        /// </summary>
        public static Type SearchClass(string theClass)
        {
            Type type = null;

            foreach (var temp in AppDomain.CurrentDomain.GetAssemblies())
            {
                type = temp.GetType(theClass);
                if (type != null)
                    break;
            }
            return type;
        }

        /// <summary>
        /// With value 1, clerp returns the target shifted by 360 so it lies within 180 degrees of
        /// the source on each axis: from.y 350 and to.y 10 give 370, so a later tween turns forward
        /// 20 degrees rather than back 340.
        /// </summary>
        public static Vector3 ClerpEulerAngles(Vector3 from, Vector3 to)
        {
            return new Vector3(
                clerp(from.x, to.x, 1),
                clerp(from.y, to.y, 1),
                clerp(from.z, to.z, 1));
        }

        /// <summary>
        /// Interpolates on a 0 to 360 circle; if the raw gap exceeds half a turn, the route wraps
        /// through 360. Example: start 350, end 10, value 0.5 gives end - start = -340 &lt; -180,
        /// so diff = (360 - 350 + 10) * 0.5 = 10 and the result is 360. Results are not wrapped
        /// back into 0 to 360.
        /// </summary>
        public static float clerp(float start, float end, float value)
        {
            float min = 0.0f;
            float max = 360.0f;
            float half = Mathf.Abs((max - min) * 0.5f);
            float retval = 0.0f;
            float diff = 0.0f;

            if ((end - start) < -half)
            {
                diff = ((max - start) + end) * value;
                retval = start + diff;
            }
            else if ((end - start) > half)
            {
                diff = -((max - end) + start) * value;
                retval = start + diff;
            }
            else retval = start + (end - start) * value;
            return retval;
        }

        /// <summary>
        /// True only when some raycast hit at the screen position is exactly obj; hits on its
        /// children do not count. Without a current EventSystem the answer is false.
        /// </summary>
        public static bool IsOverDownUI(Vector2 position, GameObject obj)
        {
            EventSystem eventSystem = EventSystem.current;
            if (eventSystem != null)
            {
                var mPointerEventData = new PointerEventData(eventSystem);
                mPointerEventData.position = position;
                var mRaycastResultList = new List<RaycastResult>();
                eventSystem.RaycastAll(mPointerEventData, mRaycastResultList);
                if (mRaycastResultList.Count > 0 && mRaycastResultList.Exists(x => x.gameObject.transform.gameObject == obj))
                    return true;

                return false;
            }

            return false;
        }

        /// <summary>
        /// True when any UI hit at the position is neither one of the ignore objects nor under one
        /// of them; IsChildOf also matches the object itself. Null or destroyed entries in ignore
        /// are skipped.
        /// </summary>
        public static bool IsOverDownUI(Vector2 position, GameObject[] ignore)
        {
            EventSystem eventSystem = EventSystem.current;
            if (eventSystem != null)
            {
                var mPointerEventData = new PointerEventData(eventSystem);
                mPointerEventData.position = position;
                var mRaycastResultList = new List<RaycastResult>();
                eventSystem.RaycastAll(mPointerEventData, mRaycastResultList);
                if (mRaycastResultList.Count > 0)
                {
                    foreach (var raycast in mRaycastResultList)
                    {
                        bool isIgnore = false;
                        foreach (var go in ignore)
                        {
                            if (go)
                            {
                                if (go == raycast.gameObject)
                                {
                                    isIgnore = true;
                                    continue;
                                }
                                else if (raycast.gameObject.transform.IsChildOf(go.transform))
                                {
                                    isIgnore = true;
                                    continue;
                                }
                            }
                        }
                        if (isIgnore == false)
                            return true;
                    }

                    return false;
                }

                return false;
            }

            return false;
        }


        /// <summary>
        /// Turns the eight hex digits captured as Value into the character with that code point,
        /// for example \U00000041 becomes A; code points above 0xFFFF come out as a surrogate pair.
        /// </summary>
        static MatchEvaluator dus = (m) => { return char.ConvertFromUtf32(int.Parse(m.Groups["Value"].Value, System.Globalization.NumberStyles.HexNumber | System.Globalization.NumberStyles.AllowHexSpecifier)); };

        /// <summary>
        /// Replaces each literal backslash-U escape followed by eight characters, and leaves all
        /// other text as it is.
        /// </summary>
        public static string DecodeUTF32(string text) { return Regex.Replace(text, @"\\U(?<Value>[a-zA-Z0-9]{8})", dus); }

        ///////////////////////////////////////////////////////////////////////////////   
        // 문자열 압축, 복원  
        public static string CompressString(string str)
        {
            // The output is Base64 of the GZip bytes of the UTF-8 text; DecompressString undoes
            // these three steps in reverse order.
            string retValue = string.Empty;

            // 문자열을 byte 배열로 변경
            byte[] bytesValue = System.Text.Encoding.GetEncoding("UTF-8").GetBytes(str);

            // 압축
            byte[] compValue = Compress(bytesValue);

            // Base64로 encoding  
            retValue = System.Convert.ToBase64String(compValue);

            return retValue;
        }

        /// <summary>
        /// Expects input made by CompressString; text that is not valid Base64, or bytes that are
        /// not GZip data, make it throw.
        /// </summary>
        public static string DecompressString(string str)
        {
            string retValue = string.Empty;

            // Base64로 encoding된 문자열을 원래대로 decoding  
            byte[] bytesValue = System.Convert.FromBase64String(str);

            // 압축 해제
            byte[] compValue = Decompress(bytesValue);

            // byte 배열을 문자열로 변경
            retValue = System.Text.Encoding.GetEncoding("UTF-8").GetString(compValue);

            return retValue;
        }

        public static void CompressFile(string sourceFile, string destinationFile)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public static void DecompressFile(string sourceFile, string destinationFile)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// Passing leaveOpen true keeps ms readable after the GZip stream is closed. Closing the
        /// GZip stream first is what writes the remaining compressed data and the GZip footer, so
        /// reading ms earlier would return an incomplete stream.
        /// </summary>
        public static byte[] Compress(byte[] data)
        {
            try
            {
                // 스트림 생성
                MemoryStream ms = new MemoryStream();

                // 압축스트림생성
                GZipStream compressedzipStream = new GZipStream(ms, CompressionMode.Compress, true);

                // 바이트배열돌리기
                compressedzipStream.Write(data, 0, data.Length);

                // 닫기
                compressedzipStream.Close();

                // 바이트배열생성
                byte[] compressedData = new byte[ms.Length];

                // 위치
                ms.Position = 0;

                // 읽기
                ms.Read(compressedData, 0, compressedData.Length);

                // 닫기
                ms.Close();

                return compressedData;
            }
            catch (System.Exception e)
            {
                // Any failure is rethrown as a plain Exception that carries only the original
                // message.
                throw new System.Exception(e.Message);
            }
        }

        /// <summary>
        /// Reads the decompressed output in 4 KB blocks until Read returns 0 and collects them in
        /// outBuffer, so the output size need not be known in advance.
        /// </summary>
        public static byte[] Decompress(byte[] data)
        {
            try
            {
                // 스트림 생성
                MemoryStream ms = new MemoryStream(data);

                // 스트림생성
                GZipStream compressedzipStream = new GZipStream(ms, CompressionMode.Decompress, true);

                // 메모리
                MemoryStream outBuffer = new MemoryStream();

                // 바이트배열생성
                byte[] block = new byte[1024 * 4];

                while (true)
                {
                    // 읽기
                    int bytesRead = compressedzipStream.Read(block, 0, block.Length);

                    if (bytesRead <= 0)
                    {
                        break;
                    }
                    else
                    {
                        outBuffer.Write(block, 0, bytesRead);
                    }
                }

                // 닫기
                compressedzipStream.Close();
                // 닫기
                ms.Close();

                // 위치
                outBuffer.Position = 0;

                // 바이트배열생성
                block = outBuffer.ToArray();

                // 닫기
                outBuffer.Close();

                return block;
            }
            catch (System.Exception e)
            {
                throw new System.Exception(e.Message);
            }
        }

        public static class Random
        {
            /// <summary>
            /// UnityEngine.Random.Range with int arguments excludes the maximum, so the index runs
            /// from 0 to Length - 1; callers must pass at least one value.
            /// </summary>
            public static T GetRandom<T>(params T[] types)
            {
                return types[UnityEngine.Random.Range(0, types.Length)];
            }
        }

        public static class Action
        {
            /// <summary>
            /// The Call overloads skip null delegates and a null list, so optional callbacks need
            /// no checks at the call site.
            /// </summary>
            public static void Call(System.Action action)
            {
                action?.Invoke();
            }

            public static void Call(List<System.Action> actions)
            {
                if (actions != null)
                {
                    foreach (System.Action action in actions)
                    {
                        action?.Invoke();
                    }
                }
            }
            /// <summary>
            /// The field is cleared before invoking, so a callback that calls CallOnce again finds
            /// null, and one that registers itself anew is kept for a later call rather than run
            /// now.
            /// </summary>
            public static void CallOnce(ref System.Action action)
            {
                if (action != null)
                {
                    System.Action a = action;
                    action = null;
                    Call(a);
                }
            }
            /// <summary>
            /// The handlers run from a copy after the list is cleared, so handlers added during the
            /// run stay in the list for next time, and the foreach in Call never sees its list
            /// change underneath it.
            /// </summary>
            public static void CallOnce(ref List<System.Action> actions)
            {
                if (actions != null)
                {
                    List<System.Action> temp = new List<System.Action>(actions);
                    actions.Clear();
                    Call(temp);
                }
            }
            public static void Call<T>(System.Action<T> action, T value)
            {
                action?.Invoke(value);
            }

            public static void Call<T>(List<System.Action<T>> actions, T value)
            {
                if (actions != null)
                {
                    foreach (System.Action<T> action in actions)
                    {
                        action?.Invoke(value);
                    }
                }
            }
            /// <summary>
            /// Same clearing order as the parameterless CallOnce, passing value to the handler.
            /// </summary>
            public static void CallOnce<T>(ref System.Action<T> action, T value)
            {
                if (action != null)
                {
                    System.Action<T> a = action;
                    action = null;
                    Call(a, value);
                }
            }
            /// <summary>
            /// Same copy-then-clear order as the list CallOnce above, with value passed to each
            /// handler.
            /// </summary>
            public static void CallOnce<T>(ref List<System.Action<T>> actions, T value)
            {
                if (actions != null)
                {
                    List<System.Action<T>> temp = new List<System.Action<T>>(actions);
                    actions.Clear();
                    Call(temp, value);
                }
            }
        }
    }
}
