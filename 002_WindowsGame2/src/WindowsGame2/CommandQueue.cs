/*
 * A ring of 1024 preallocated commands, each commandLength bytes long, tracked by head (next
 * read), tail (next write) and counter. Connect saves sent commands with addSave. addCommand
 * places a command by the 20-bit timestamp in bytes 0 to 2. getCommand takes from head, addToTop
 * puts a command back before head, and getBackCommand searches from tail for a resend. Both add
 * methods refuse beyond 1023 entries and only print a message.
 */
using System;
using System.Collections.Generic;

namespace WindowsGame2
{
    class CommandQueue
    {
        private static int totalNumber=1024;   //整个通信队列的最大命令数量，我们最多只用到了9个命令，剩余的空间用于判断丢包。。

        /// <summary>
        /// Connect also uses this as the size of its outgoing buffer.
        /// </summary>
        public static int commandLength=11;

        private byte[][] command;

        private int head;

        private int tail;

        private int counter;

        /// <summary>
        /// Every slot is allocated once and reused; adds copy into slots rather than keeping the
        /// caller's array.
        /// </summary>
        public CommandQueue()
        {
            command = new byte[totalNumber][];
            for (int i = 0; i < totalNumber; i++)
            {
                command[i] = new byte[commandLength];
            }
            head = 0;
            tail = 0;
            counter = 0;
        }

        public bool isEmpty()
        {
            return counter<=0;
        }

        public void addCommand(byte[] c)       //对接受到的命令的队列，要按照验证字进行排序便于操作，有些命令包可能传输延时    大于后面的包。。
        {
            // When tail is 0, lastIndex wraps to the last slot.
            int lastIndex = (tail + totalNumber - 1) % totalNumber;
            // Rebuilds the timestamp Connect packed as byte0*4096 + byte1*16 + the high nibble of
            // byte2, so bytes 146, 124, 0 give 600000.
            Int64 newIndex = c[0] * 256 * 16 + c[1] * 16 + (c[2] >> 4);
            Int64 prevIndex = command[lastIndex][0] * 256 * 16 + command[lastIndex][1] * 16 + (command[lastIndex][2] >> 4);
            // One slot stays free, so tail never reaches head.
            if (counter < totalNumber - 1 ) 
            {
                // Shifts later-stamped entries back one slot until the new command's place is
                // found or every queued entry has moved, keeping the queue ordered by timestamp.
                while (newIndex > prevIndex && lastIndex != (head + totalNumber - 1) % totalNumber)
                {
                    Array.Copy(command[lastIndex], command[(lastIndex + 1) % totalNumber], commandLength);
                    lastIndex--;
                    if (lastIndex < 0)
                    {
                        lastIndex += totalNumber;
                    }
                    prevIndex = command[lastIndex][0] * 256 * 16 + command[lastIndex][1] * 16 + (command[lastIndex][2] >> 4);
                }
                // Shifting can leave lastIndex at 1023, so the insert slot wraps to 0.
                if (lastIndex >= totalNumber - 1)
                {
                    lastIndex = -1;     //the slot after the last one is slot 0
                }
                // c.Length must not exceed commandLength, or Array.Copy throws.
                Array.Copy(c, command[lastIndex + 1], c.Length);
                tail++;
                if (tail >= totalNumber)
                {
                    tail = tail % totalNumber;
                }
                counter++;
            }
            else
            {
                Console.WriteLine("Out of Command Queue's range!");
            }
        }

        public void addSave(byte[] c)  //发送信令，不用排序了。。。希望我们的超时信令ack真的有用
        {
            if (counter < totalNumber - 1)
            {
                // Copies into the tail slot in arrival order, without sorting.
                Array.Copy(c, command[tail], c.Length);
                tail++;
                if (tail >= totalNumber)
                {
                    tail = tail % totalNumber;
                }
                counter ++;
            }
            else
            {
                Console.WriteLine("Out of Command Queue's range!");
            }
        }

        /// <summary>
        /// Returns the slot array itself, not a copy, so its contents change once the ring wraps
        /// and reuses the slot.
        /// </summary>
        public byte[] getCommand()
        {
            int temp = head;
            head++;
            if (head >= totalNumber)
            {
                head = head % totalNumber;
            }
            counter--;
            return command[temp];  //直接返回队首要处理的，没用c进行隔离了，怕出错，电脑内存大小都上GB了，该浪费些也无所谓了
        }

        public void sendLostCommand(byte checkByte)
        {
            //并没有使用，超时后服务器端主动重传了。
        }

        public int getCounter()
        {
            return counter;
        }

        /// <summary>
        /// Steps head back and writes there; if that meets tail, head is restored and nothing is
        /// added.
        /// </summary>
        public void addToTop(byte[] c)  //服务器端发来的重传信令直接加到队首准备处理。
        {
            head--;
            if (head < 0)
            {
                head += totalNumber;
            }
            if (head == tail)  //排除异常
            {
                head = (head + 1) % totalNumber;
                Console.WriteLine("Out of Command Queue's range!");
            }
            else
            {
                Array.Copy(c, command[head], c.Length);
                counter += 1;
            }
        }

        /// <summary>
        /// Walks backward from the last command looking for a match on byte 0 only. The match is
        /// copied with byte 0 set to 0; if none is found, an all-zero command comes back.
        /// </summary>
        public byte[] getBackCommand(byte checkByte)  //得到用于重传的信令。
        {
            // Starts at the newest entry and checks at most counter slots, wrapping from index 0
            // to 1023.
            int tempIndex = tail - 1;
            bool hasCheckByte = false;
            byte[] tempCommand = new byte[commandLength];
            for (int i = 0; i < counter; i++)  //防止循环无限进行
            {
                if (tempIndex < 0)
                {
                    tempIndex += totalNumber;
                }
                if (command[tempIndex][0] == checkByte)  //查找相同验证字的信令
                {
                    hasCheckByte = true;
                    Array.Copy(command[tempIndex], tempCommand, command[tempIndex].Length);
                    tempCommand[0] = 0;
                    break;
                }
                tempIndex--;
            }
            if (!hasCheckByte)
            {
                Console.WriteLine("So such checkByte command!");
            }
            return tempCommand;
        }

    }
}
