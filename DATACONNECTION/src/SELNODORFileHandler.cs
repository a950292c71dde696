/*
 * Provides the same file, shuffle and GZip helpers as Compress, but with out parameters and a
 * ShuffleEX that first inspects the input header. When the first six bytes match either of two
 * signatures, the shuffle skips an 8-byte header and sets three static TabFormUpgrade flags from
 * byte 6. Otherwise all three flags stay true and the whole input is shuffled. The body is
 * reordered with the same reversible block pattern as Compress.ShuffleEX. ShuffleEX and
 * GZipDecompress return false on success and true with a null output on failure, while
 * GZipCompress returns the compressed array or null.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Windows.Forms;

namespace DATACONNECTION
{
    static class SELNODORFileHandler
    {
        /// <summary>
        /// ファイルからbyte配列に読み込みます。
        /// </summary>
        /// <param name="fileName"></param>
        public static byte[] ReadFileStream(String fileName)
        {
            byte[] byteStream;

            using (FileStream inputStream = new FileStream(fileName, FileMode.Open, FileAccess.Read))
            {
                // Sized from the stream length, so the whole file is held in memory at once.
                byteStream = new byte[inputStream.Length];

                inputStream.Read(byteStream, 0, byteStream.Length);
            }

            return byteStream;
        }

        /// <summary>
        /// byte配列からファイルに書き込みます。
        /// </summary>
        /// <param name="fileName"></param>
        /// <param name="byteStream"></param>
        public static void WriteFileStream(String fileName, byte[] byteStream)
        {
            using (FileStream outputStream = new FileStream(fileName, FileMode.Create, FileAccess.Write))
            {
                outputStream.Write(byteStream, 0, byteStream.Length);
            }
        }

        /// <summary>
        /// シャッフル
        /// </summary>
        /// <param name="inputBuffer"></param>
        /// <param name="outputBuffer"></param>
        /// <param name="isShuffle"></param>
        /// <param name="interval"></param>
        /// <returns></returns>
        public static bool ShuffleEX(byte[] inputBuffer, out byte[] outputBuffer, bool isShuffle, int interval)
        {
            int length, n1, n2, index_i, index_o, i, j;
            int offset = 0;

            // The three flags are reset on every call, before the header test, so they always
            // describe the most recent input.
            TabFormUpgrade.isOldFjuFile_ = true;
            TabFormUpgrade.isPermitNewBord_ = true;
            TabFormUpgrade.isPermitOldBord_ = true;
            // Mサイズ版（65536KB）以下の暗号化ファイルは、昔のデータだと FF FF FF FF FF FF だったのだが、
            // 圧縮暗号化したファイルは先頭の3バイト分で、圧縮暗号化を判定させる
            if (inputBuffer[0] == 0xFF && inputBuffer[1] == 0xFF && inputBuffer[2] == 0xFF && inputBuffer[3] == 0xFF && inputBuffer[4] == 0xFF && inputBuffer[5] == 0xFF
                || inputBuffer[0] == 0x46 && inputBuffer[1] == 0x4A && inputBuffer[2] == 0x4B && inputBuffer[3] == 0xFF && inputBuffer[4] == 0xFF && inputBuffer[5] == 0xFF)
            {
                // An offset of 8 makes the shuffle skip the header; the length and every input
                // index below are measured from that point.
                offset = 8;
                TabFormUpgrade.isOldFjuFile_ = false;

                // Only the low two bits of byte 6 count: 0 clears both permit flags, 1 clears only
                // the new one, 2 clears only the old one, and 3 leaves both true.
                switch (inputBuffer[6] & 0x03)
                {
                    case 0:
                        TabFormUpgrade.isPermitNewBord_ = false;
                        TabFormUpgrade.isPermitOldBord_ = false;
                        break;

                    case 1:
                        TabFormUpgrade.isPermitNewBord_ = false;
                        break;

                    case 2:
                        TabFormUpgrade.isPermitOldBord_ = false;
                        break;
                }
            }
            try
            {
                length = inputBuffer.Length - offset;
                outputBuffer = new byte[length];
                // Example: 14 input bytes with a signature and interval 4 give length 6, n2 1 and
                // n1 2. Shuffling then sets out[0]=in[13] and out[1]=in[12], and fills out[5],
                // out[4], out[3] and out[2] from in[8] through in[11].
                n2 = length / interval;
                n1 = length % interval;
                if (isShuffle)
                {
                    for (i = 0; i < n1; i++)
                    {
                        // 余りのデータを逆サイクル
                        outputBuffer[i] = inputBuffer[(length - (i + 1)) + offset];
                    }

                    for (i = 0; i < interval; i++)
                    {
                        for (j = 0; j < n2; j++)
                        {
                            // (j+1)*interval-(i+1) equals j*interval+(interval-(i+1)), so these
                            // are the same index pairs as in Compress.ShuffleEX. For input without
                            // a header the two methods produce identical results.
                            index_o = ((j + 1) * interval) - (i + 1) + n1;
                            index_i = (i * n2) + j;
                            outputBuffer[index_o] = inputBuffer[index_i + offset];
                        }
                    }
                }
                else
                {
                    for (i = 0; i < n1; i++)
                    {
                        // 余りのデータを逆サイクル
                        outputBuffer[length - (i + 1)] = inputBuffer[i + offset];
                    }

                    for (i = 0; i < interval; i++)
                    {
                        for (j = 0; j < n2; j++)
                        {
                            index_o = ((j + 1) * interval) - (i + 1) + n1;
                            index_i = (i * n2) + j;
                            outputBuffer[index_i] = inputBuffer[index_o + offset];
                        }
                    }
                }
            }
            catch
            {
                // A zero interval throws DivideByZeroException and ends here, as does a null-free
                // input that is too short for the loop indexes.
                outputBuffer = null;

                return true;
            }

            return false;
        }

        /// <summary>
        /// GZIP compress
        /// </summary>
        /// <param name="plain">plain</param>
        /// <returns>compressed</returns>
        public static byte[] GZipCompress(Byte[] plain)
        {
            try
            {
                MemoryStream ms = new MemoryStream();
                // leaveOpen keeps ms readable after disposal has flushed the GZip trailer, so
                // ToArray must come after the using block.
                using (GZipStream compressStream = new GZipStream(ms, CompressionMode.Compress, leaveOpen: true))
                {
                    compressStream.Write(plain, 0, plain.Length);
                }
                return ms.ToArray();
            }
            catch
            {
                // Failure is signalled by a null return rather than by a flag, unlike the other
                // helpers.
                return null;
            }
        }

        /// <summary>
        /// GZIP decompress
        /// </summary>
        /// <param name="compressed">compressed</param>
        /// <param name="decompressed">decompressed</param>
        /// <returns>success : false  failure : true</returns>
        public static bool GZipDecompress(Byte[] compressed, out byte[] decompressed)
        {
            try
            {
                using (System.IO.MemoryStream msSrc = new System.IO.MemoryStream(compressed))
                {
                    // Output is capped at this fixed 100 MiB buffer, which is allocated on every
                    // call. Reading stops when the stream ends or the buffer is full, and the
                    // result is then trimmed to the bytes read.
                    const int BRALADEX_BUFFER_SIZE = 100 * 1024 * 1024;
                    Byte[] bufTemp = new Byte[BRALADEX_BUFFER_SIZE];
                    msSrc.Position = 0;
                    using (System.IO.Compression.GZipStream stream = new System.IO.Compression.GZipStream(msSrc, System.IO.Compression.CompressionMode.Decompress))
                    {
                        int sizeRead = 0, read;
                        while ((read = stream.Read(bufTemp, sizeRead, bufTemp.Length - sizeRead)) > 0) sizeRead += read;
                        decompressed = new Byte[sizeRead];
                        Array.Copy(bufTemp, 0, decompressed, 0, sizeRead);
                    }
                }
                return false;
            }
            catch
            {
                // A null or corrupt compressed input ends here with a null output and true.
                decompressed = null;

                return true;
            }
        }

    }//classの終わり
}
