/*
 * Splits a TCP byte stream into JSON messages. Each frame is the four flag bytes 00 00 00 0A, then
 * a four-byte big-endian body length, then a UTF-8 body. ByteDecoder scans byte by byte and keeps
 * its position in the fields below across calls, so a frame may span any number of reads. Each
 * finished body is passed through JZip.unCompress and JsonMapper.ToObject and enqueued.
 */
using Server.Net;
using LitJson;
namespace Server.Protocal
{
    /// <summary>
    /// 协议解码器
    /// </summary>
    public class JsonCoder
    {
        private ByteBuffer byteArrCmdBuf;
        private int cmdSize;
        private int curSize;
        private int headSize;
        private uint dataTag;   //0为包头，1为body
        private byte[] headBuf = new byte[32];   //包头pe信令头长度不固定

        public JsonCoder() { }

        public void ByteDecoder(byte[] datas, int dataSize, MsgQueue<JsonData> msgQueue)
        {
            for (int i = 0; i < dataSize; i++)
            {
                if (dataTag == 0)   //表示当前获取的是包头
                {                    
                    // A mismatched byte restarts the flag search from the next byte.
                    if (headSize < 3)    //找到0x00 0x00 0x00 0x0A flag
                    {                                              
                        if (datas[i] == 0x00)
                        {
                            headBuf[headSize++] = datas[i];
                        }
                        else
                        {
                            headSize = 0;
                        }
                    }
                    else if (headSize == 3)
                    {
                        if (datas[i] == 0x0A)
                        {
                            headBuf[headSize++] = datas[i];
                        }
                        else
                        {
                            headSize = 0;
                        }
                    }
                    else
                    {                        
                        headBuf[headSize++] = datas[i];
                        //判断头文件所有的数据是否已经获得
                        if (headSize >= 8)
                        {                                                       
                            // Example: length bytes 00 00 01 02 give 0x102, that is 258 body
                            // bytes.
                            cmdSize = (headBuf[4] << 24) | (headBuf[5] << 16) | (headBuf[6] << 8) | headBuf[7];

                            //长度非法时丢弃包头，重新寻找flag
                            if (cmdSize < 0)
                            {
                                // A length with its top bit set comes out negative, so the header
                                // is dropped and scanning resumes at the next byte.
                                headSize = 0;
                                continue;
                            }

                            //数据开始
                            curSize = 0;
                            dataTag = 1;
                            byteArrCmdBuf = null;
                        }
                    }
                }
                else //这里获得的是数据部分
                {
                    if (byteArrCmdBuf == null)
                    {
                        //按已到达的数据量分配，后续随写入增长
                        byteArrCmdBuf = ByteBuffer.Allocate(System.Math.Min(cmdSize, dataSize - i));
                    }
                    byteArrCmdBuf.WriteByte(datas[i]);
                    curSize++;
                    //如果数据接收完成的话,就压入数据流
                    if (curSize >= cmdSize)
                    {
                        // headSize and dataTag are reset first so that the next byte starts a new
                        // flag search.
                        headSize = 0;
                        dataTag = 0;
                        
                        // A body that is not valid JSON throws out of ByteDecoder, and any later
                        // bytes in the same chunk are not decoded.
                        msgQueue.Enqueue(JsonMapper.ToObject(JZip.unCompress(System.Text.Encoding.UTF8.GetString(byteArrCmdBuf.ToArray()))));
                        byteArrCmdBuf = null;
                    }
                }
            }
        }
    }
}
