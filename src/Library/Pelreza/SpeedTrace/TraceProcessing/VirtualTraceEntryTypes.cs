using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Pelreza.SpeedTrace.TraceProcessing
{
  //
  //  The trace buffer is an array of 32 bit integers.
  //
  // Trace tag in bits 01-04 in the first integer indicates the type of the trace entry.
  // The remaining bits of the first integer store the low part of the time stamp.
  // 
  // Note: Bits of integers are counted from right to left.
  //

  public class VirtualTraceEntryShortCall : VirtualTraceEntryBase
  {
    #region Methods

    public override int Length() { return(2);}
    public override int RelCallDepth() {return(1);}

    #region Properties

    public unsafe override long AbsLowTime() { return(*Buffer & 4294967280u);} 
    public unsafe override uint MethodId() { return((uint)Buffer[1]); }

    #endregion
    #endregion
  }

  public class VirtualTraceEntryTimeCall : VirtualTraceEntryBase
  {
    #region Methods

    public override int Length() { return(3);}
    public override int RelCallDepth() {return(1);}

    #region Properties

    //4294967280 is 0xFFFFFFF0
    public unsafe override long AbsLowTime() { return(*Buffer & 4294967280u);} 
    public unsafe override long RelHighTime() { return((long)Buffer[1] << 32); } // byte 13-16      
    public unsafe override uint MethodId() { return((uint)Buffer[2]); }

    #endregion
    #endregion
  }

  public class VirtualTraceEntryThreadCall : VirtualTraceEntryBase
  {
    #region Methods

    public override int Length() { return(3);}
    public override int RelCallDepth() {return(1);}

    #region Properties

    public unsafe override long AbsLowTime() { return(*Buffer & 4294967280u);} 
    public unsafe override uint MethodId() { return((uint)Buffer[1]); }
    // only difference between VirtualTraceEntryShortCall and VirtualTraceEntryThreadCall:
    // read thread id
    public unsafe override uint RelThread() { return((uint)Buffer[2]); }

    #endregion
    #endregion
  }

  public class VirtualTraceEntryTimeThreadCall : VirtualTraceEntryBase
  {
    #region Methods

    public override int Length() { return(4);}
    public override int RelCallDepth() {return(1);}

    #region Properties

    public unsafe override long AbsLowTime() { return(*Buffer & 4294967280u);} 
    public unsafe override long RelHighTime() { return((long)Buffer[1] << 32); } // byte 13-16      
    public override long AbsHighTime() { return(0);} 
    public unsafe override uint MethodId() { return((uint)Buffer[2]); }
    // only difference between VirtualTraceEntryTimeCall and VirtualTraceEntryTimeThreadCall:
    // read thread id
    public unsafe override uint RelThread() { return((uint)Buffer[3]); }

    #endregion
    #endregion
  }

  public class VirtualTraceEntryShortReturn : VirtualTraceEntryBase  
  {
    #region Methods

    public override int Length() {return(1);}
    public override int RelCallDepth() {return(-1);}
    #region Properties

    public unsafe override long AbsLowTime() { return(*Buffer & 4294967280u);} 

    #endregion
    #endregion
  }

  public class VirtualTraceEntryTimeReturn : VirtualTraceEntryBase
  {
    #region Methods

    public override int Length() {return(2);}
    public override int RelCallDepth() {return(-1);}
    #region Properties

    public unsafe override long AbsLowTime() { return(*Buffer & 4294967280u);} 
    public unsafe override long RelHighTime() { return((long)Buffer[1] << 32); } // byte 13-16

    #endregion
    #endregion
  }

  public class VirtualTraceEntryThreadReturn : VirtualTraceEntryBase
  {
    #region Methods

    public override int Length() {return(2);}
    public override int RelCallDepth() {return(-1);}
    #region Properties

    public unsafe override long AbsLowTime() { return(*Buffer & 4294967280u);} 
    public unsafe override uint RelThread() { return((uint)Buffer[1]); }

    #endregion
    #endregion
  }

  public class VirtualTraceEntryTimeThreadReturn : VirtualTraceEntryBase
  {
    #region Methods

    public override int Length() {return(3);}
    public override int RelCallDepth() {return(-1);}
    #region Properties

    public unsafe override long AbsLowTime() { return(*Buffer & 4294967280u);} 
    public unsafe override long RelHighTime() { return((long)Buffer[1] << 32); } // byte 13-16
    public unsafe override uint RelThread() { return((uint)Buffer[2]); }

    #endregion
    #endregion
  }

  public class VirtualTraceEntryAbsTimeThread : VirtualTraceEntryBase
  {
    #region Methods

    public override int Length() {return(2);}
    #region Properties

    public unsafe override uint AbsThread() { return((uint)((*Buffer & 4294967280u)/16)); }
    public unsafe override long AbsHighTime() { return((long)Buffer[1] << 32); } // byte 13-16
    public override bool IgnoreOutput()
    {
      return(true);
    }

    #endregion
    #endregion
  }

  public class VirtualTraceEntryArgumentInfo : VirtualTraceEntryBase
  {
    public static int m_TraceBufferArgumentLength;
    public static unsafe uint* m_TraceBufferArgument;

    #region Constructors

    static unsafe VirtualTraceEntryArgumentInfo()
    {
        m_TraceBufferArgumentLength = 0;
        m_TraceBufferArgument = null;
        StaticBufferLength32 = 256; // do not know how long this will be
    }
    #endregion
    #region Methods

    #region Properties

    public override int BufferLength32 
    { set{StaticBufferLength32 = value;} get{return(StaticBufferLength32);} }

    public unsafe override uint* Buffer 
    { set{StaticBuffer = value;} get{return(StaticBuffer);} }

    public unsafe static int StaticBufferLength32 
    { set
      {
        if (value == 0)
          free();
        else if (value > StaticBufferLength32)
        {
              // delete old buffer
              free();
              // make new buffer
              m_TraceBufferArgumentLength = value;
              m_TraceBufferArgument = (uint*)Marshal.AllocCoTaskMem(StaticBufferLength32*4).ToPointer();
        }
      } 
      get
      {
        return(m_TraceBufferArgumentLength);
      }
    }

    private static unsafe void free()
    {
        if (StaticBuffer != null)
        {
            Marshal.FreeCoTaskMem(new IntPtr(StaticBuffer));
        }
        m_TraceBufferArgument = null;
        m_TraceBufferArgumentLength = 0;
    }
    public unsafe static uint* StaticBuffer
    { 
        set
        {
            if (StaticBuffer == null)
                return;

            for (int i = 0; i < StaticBufferLength32; i++)
                m_TraceBufferArgument[i] = value[i];
        }
        get
        {
            return(m_TraceBufferArgument);
        }
    }
      public unsafe override int Length()
      {
          //first byte holds the tag
          //next 24 bits used for length, so right shift by 8 to get length count only
          uint tagType = Buffer[0];
          return( 1 + (int)(tagType >> 8));   // first byte indicates tag
      }
      public long TypeStartPos
      {
          get { return (Length()); }
      }
    #endregion
    //-----------------------------------
    //  first integer: tag and length of the entry in integers (bits 8-31)
    //  then the data type codes of the arguments, terminated by 0,
    //  followed by the data values of the arguments.
    //
    //  data type codes:
    //  2 Boolean, 3 Char, 4 SByte, 5 Byte, 6 Int16, 7 UInt16, 8 Int32, 9 UInt32,
    //  10 Int64, 11 UInt64, 12 Single, 13 Double, 14 String, 15 Array,
    //  17 ValueType, 24 Int32, 25 Int64, 28 Object, 254 DateTime, 255 Decimal
    //-----------------------------------
    #region Implementation

    private System.Collections.Hashtable htDataTypes = null;

    /// <summary>
    /// Decode the data in the arguments stream
    /// </summary>
    /// <returns></returns>
    public unsafe object[] DecodeStream(long maxStringLength, VirtualTraceEntryList.TraceFormat FormatOfTrace)
    {
        try
        {
            byte[] bstemp = new byte[BufferLength32 *4];
            int bsc = 0;

            for (int k = 0; k < BufferLength32; k++)
            {
                if ((int)FormatOfTrace < 2)
                {
                    bstemp[bsc] = (byte)(((Buffer[bsc/4] >> 24) & 0xff));
                    bstemp[bsc + 1] = (byte)(((Buffer[bsc / 4] >> 16) & 0xff));
                    bstemp[bsc + 2] = (byte)(((Buffer[bsc / 4] >> 8) & 0xff));
                    bstemp[bsc + 3] = (byte)(((Buffer[bsc / 4]) & 0xff));
                }
                else
                {
                    bstemp[bsc+3] = (byte)(((Buffer[bsc / 4] >> 24) & 0xff));
                    bstemp[bsc + 2] = (byte)(((Buffer[bsc / 4] >> 16) & 0xff));
                    bstemp[bsc + 1] = (byte)(((Buffer[bsc / 4] >> 8) & 0xff));
                    bstemp[bsc] = (byte)(((Buffer[bsc / 4]) & 0xff));
                }
                bsc += 4;
            }

            byte[] data = bstemp;
            //now loop thru each data and add to the string
            List<object> arrValues = null;            
            //array to store the data array for each data type
            List<byte> arrDataTypes = new List<byte>();
            bool isTerminator = false;
            //start with second integer (skipping first with tagcode and length)
             int pos = 0;
             int posDataTypeStart = 0;
             int count = Length();
             if (count > BufferLength32)
                 count = BufferLength32;

             for (int i = 0; i < (((count-1) * 4)); i++)
             {
                 byte dtype = 0x00;

                 if ((int)FormatOfTrace >= 2)
                 {
                     if (i <= 3)
                         continue;
                     else                        
                         dtype = data[i];
                 }
                 else
                     dtype = data[((TypeStartPos * 4)-1) - i];

                 if (dtype == 0)
                     isTerminator = true;

                 if (!isTerminator)
                 {
                     arrDataTypes.Add(dtype);
                     pos++;
                 }
                 else
                 {
                     //terminator found, set posDataType start as arguments start after the terminator
                     posDataTypeStart = i+1;
                     break;
                 }
             }
            byte[] dataValues;
            if ((int)FormatOfTrace >= 2)
            {
                //extract the datatypes and data values to two seperate arrays
                dataValues = new byte[BufferLength32 * 4];
                bsc = 0;
                for (int i = posDataTypeStart; i < ((count * 4)); i++)
                {
                    dataValues[bsc] = data[i];
                    bsc++;
                }
            }
            else
            {
                //extract the datatypes and data values to two seperate arrays
                dataValues = new byte[BufferLength32 * 4];
                bsc = 0;
                for (int i = (int)(((TypeStartPos * 4)-1) - posDataTypeStart); i >=0; i--)
                {
                    dataValues[bsc] = data[i];
                    bsc++;
                }                
            }

            posDataTypeStart = 0;
            arrValues = new List<object>();

            foreach (byte dtype in arrDataTypes)
            {
                //buffer index has to increase by data type
                byte dataValue = dataValues[posDataTypeStart];

                if (dtype == 0)
                {
                    arrValues.Add("None");
                }
                else if (dtype == 2) //bool
                {
                    arrValues.Add(Convert.ToBoolean(dataValue));
                    posDataTypeStart++;
                }
                else if (dtype == 3) //char
                {
                    arrValues.Add(Convert.ToChar(dataValue));
                    posDataTypeStart++;
                }
                else if (dtype == 4) //sbyte
                {
                    sbyte sg = (sbyte)dataValue;
                    arrValues.Add(sg);
                    posDataTypeStart++;
                }
                else if (dtype == 5) //byte
                {
                    arrValues.Add(Convert.ToByte(dataValue));
                    posDataTypeStart++;
                }
                else if (dtype == 6)//int16
                {
                    arrValues.Add(BitConverter.ToInt16(dataValues, posDataTypeStart));
                    posDataTypeStart+=2;
                }
                else if (dtype == 7) //uint16
                {
                    arrValues.Add(BitConverter.ToUInt16(dataValues, posDataTypeStart));
                    posDataTypeStart += 2;
                }
                else if (dtype == 8)//int32
                {
                    arrValues.Add(BitConverter.ToInt32(dataValues, posDataTypeStart));
                    posDataTypeStart+=4;
                }
                else if (dtype == 9) //uint32
                {
                    arrValues.Add(BitConverter.ToUInt32(dataValues, posDataTypeStart));
                    posDataTypeStart += 4;
                }
                else if (dtype == 10)
                {
                    arrValues.Add(BitConverter.ToInt64(dataValues, posDataTypeStart));
                    posDataTypeStart += 8;
                }
                else if (dtype == 11)
                {
                    arrValues.Add(BitConverter.ToUInt64(dataValues, posDataTypeStart));
                    posDataTypeStart += 8;
                }
                else if (dtype == 12)
                {
                    arrValues.Add(BitConverter.ToSingle(dataValues, posDataTypeStart));
                    posDataTypeStart += 4;
                }
                else if (dtype == 13)
                {
                    arrValues.Add(BitConverter.ToDouble(dataValues, posDataTypeStart));
                    posDataTypeStart += 8;
                }
                else if (dtype == 14)
                {
                    //pass the maxStringLength as the converter throws an out of memory exception when trying to decode 
                    //large memory block that contains reference data (i.e BeginTransaction of OLE DB)
                    arrValues.Add(DecodeString(dataValues, ref posDataTypeStart, maxStringLength).ToString());
                }
                else if (dtype == 15)
                {
                    arrValues.Add(TypeError);
                    posDataTypeStart += 4;
                }
                else if (dtype == 17)
                {
                    arrValues.Add(DecodeValueType(dataValues, ref posDataTypeStart));
                }
                else if (dtype == 28)
                {
                    // objects are skipped
                }
                else if (dtype == 24)
                {
                    arrValues.Add(BitConverter.ToInt32(dataValues, posDataTypeStart));
                    posDataTypeStart += 4;
                }
                else if (dtype == 25)
                {
                    arrValues.Add(BitConverter.ToInt64(dataValues, posDataTypeStart));
                    posDataTypeStart += 8;
                }
                else if (dtype == 254)
                {
                    object result = null;
                    //datetime, the native ticks are offset by 0x8000000000000000, we need to clear the high bit
                    ulong rawDate = BitConverter.ToUInt64(dataValues, posDataTypeStart);
                    ulong timeFlag = 0x8000000000000000;
                    if (rawDate > timeFlag)
                        rawDate -= timeFlag;
                    long ticks = Convert.ToInt64(rawDate);
                    try
                    {
                        result = DateTime.FromBinary(ticks);
                    }
                    catch
                    {
                        result = new DateTime(ticks);
                    }
                    finally
                    {
                        posDataTypeStart += 8;
                        arrValues.Add(result);
                    }
                }
                else if (dtype == 255)
                {
                    arrValues.Add(DecodeDecimal(dataValues, ref posDataTypeStart));
                }
                else
                {
                    arrValues.Add(TypeError);
                }
            }
            return (arrValues.ToArray());
        }
        catch (Exception ex)
        {
                throw new ArgumentException("Cannot decode the stream.", ex);
        }
    }

    private bool isDataTypeSupported(byte dtype)
    {
        if (htDataTypes == null)
        {
            htDataTypes = new Hashtable();
            htDataTypes.Add(0, true);
            htDataTypes.Add(1, true);
            htDataTypes.Add(2, true);
            htDataTypes.Add(3, true);
            htDataTypes.Add(4, true);
            htDataTypes.Add(5, true);
            htDataTypes.Add(6, true);
            htDataTypes.Add(7, true);
            htDataTypes.Add(8, true);
            htDataTypes.Add(9, true);
            htDataTypes.Add(10, true);
            htDataTypes.Add(11, true);
            htDataTypes.Add(12, true);
            htDataTypes.Add(13, true);
            htDataTypes.Add(14, true);
            htDataTypes.Add(15, true);
            htDataTypes.Add(17, true);
            htDataTypes.Add(28, true);
            htDataTypes.Add(24, true);
            htDataTypes.Add(25, true);
            htDataTypes.Add(254, true);
            htDataTypes.Add(255, true);
        }

        if (htDataTypes[(int)dtype] == null)
            return false;
        else
            return true;
    }    

    /// <summary>
    /// ValueType data type is prefixed with 16 bit length of the object.
    /// Then each byte is read one at a time
    /// </summary>
    /// <param name="data"></param>
    /// <param name="dataPos"></param>
    /// <returns></returns>
    public static string DecodeValueType(byte[] data, ref int dataPos)
    {
        //data will carry the bytes of the ValueType object, read them one at a time!
        //get length of the object, first 2 bytes!
        Int16 vlength = BitConverter.ToInt16(data, dataPos);
        dataPos += 2;
        string decodedData = string.Format("< Totally {0} bytes. >", vlength);
        
        decodedData += System.Environment.NewLine;

        for (int i = 0; i < vlength; i++)
        {
            if (dataPos >= data.Length)
                break;

            decodedData += string.Format("< Byte {0} >", data[dataPos]);
            dataPos++;
            if (i < vlength - 1)
                decodedData += "," ;
        }

        decodedData += System.Environment.NewLine;
        return decodedData;
    }
    /// <summary>
    /// Object data type is prefixed with 16 bit length of the object.
    /// Then each byte is read one at a time
    /// </summary>
    /// <param name="data"></param>
    /// <param name="dataPos"></param>
    /// <returns></returns>
    public static string DecodeObject(byte[] data, ref int dataPos)
    {
        //data will carry the bytes of the object, read them one at a time!
        //get length of the object, first 2 bytes!
        Int16 vlength = BitConverter.ToInt16(data, dataPos);
        dataPos += 2;
        string decodedData = string.Format("< Totally {0} bytes. >", vlength);

        decodedData += System.Environment.NewLine;

        for (int i = 0; i < vlength; i++)
        {
            decodedData += string.Format("< Byte {0} >", data[dataPos]);
            dataPos++;
            if (i < vlength - 1)
                decodedData += "," ;
        }

        decodedData += System.Environment.NewLine;        
        return decodedData;
    }
    /// <summary>
    /// .net string data type is a varible length type, string will have a marker!
    /// read until the marker is found.
    /// </summary>
    /// <param name="data"></param>
    /// <param name="dataPos"></param>
    /// <returns></returns>
    public static string DecodeString(byte[] data, ref int dataPos, long maxStringLength)
    {       
        //string max characters length = converting MaxStringLength to equivalent bytes
        int maxBytesLength = System.Convert.ToInt32(2L * maxStringLength);

        bool isTerminatorFound = false;
        //find end of string "00 00" sequence of bytes
        int endPos = 0;
        for (endPos = 0; endPos < data.Length; endPos++)
        {
            if (data[dataPos + endPos] == 0)
            {
                if (isTerminatorFound)
                    break;
                else
                    isTerminatorFound = true;
            }
            else
                isTerminatorFound = false;
        }

        int oversize16 = 0;
        int sizeLen = 0;
        isTerminatorFound = false;
        //if string length exceeds the maximum number of bytes (include the next decimal that stores the overflow length, we must truncate it
        if (endPos > maxBytesLength + sizeLen)
        {
            sizeLen = 4;
            if (sizeLen == 2)
                oversize16 = BitConverter.ToUInt16(data, maxBytesLength); //next byte after limit for 16 bit length
            else
            {
                sizeLen = 4;
                oversize16 = BitConverter.ToInt32(data, maxBytesLength); //next byte after limit for 32 bit length            
            }

            string subStr = System.Text.Encoding.Unicode.GetString(data, dataPos, maxBytesLength);
            string decodedString = string.Format("< Totally {0} bytes. >", oversize16);
            decodedString += System.Environment.NewLine + subStr.ToString() + "...... (DataTrace Truncated).";
            
            dataPos += (maxBytesLength + sizeLen + 2);
            return (decodedString);
        }
        else
        {
            //convert the string data into Unicode
            string str = System.Text.Encoding.Unicode.GetString(data, dataPos, endPos);

            //if string is within the display limit, we are done!
            string decodedString = string.Format("< Totally {0} bytes. >", str.Length);
            decodedString += System.Environment.NewLine + str.ToString() + System.Environment.NewLine;

            //each character is 2 byte length in .net - so skip by length*2
            dataPos += (str.Length * 2 + 2);
            return (decodedString);
        }
    }
    /// <summary>
    /// .net decimal is of fixed length of 16 bytes
    /// </summary>
    /// <param name="data"></param>
    /// <param name="dataPos"></param>   

    public static decimal DecodeDecimal(byte[] data, ref int dataPos)
    {
        int[] embeddedInts = new int[4];
        int[] signData = new int[4];

        //extract four ints (32 bit)
        for (int i = 0; i < 4; i++)
        {
            Int32 intData = BitConverter.ToInt32(data, dataPos);
            //store the four 32 bit data values
            embeddedInts[i] = intData;
            dataPos += 4;
        }

        signData[0] = embeddedInts[2];
        signData[1] = embeddedInts[3];
        signData[2] = embeddedInts[1];
        signData[3] = embeddedInts[0];

        //encode to get the decimal value!
        return new decimal(signData);

    }
    #endregion

     public override bool IgnoreOutput()
    {
      return(true);
    }

    public override bool isDataTraceArgument { get{return(true);} }
    #endregion
  }
}
