/*
 * Answers requests that arrive on a ClientLink channel. SockMachine splits each request into a
 * command and an optional parameter, then turns the parameter into a trace session: a number is
 * looked up in ProcessRegistry as a process id, and any other text is looked up in SessionManager
 * as a key. It then calls the matching responder, which sends one datagram back on the same
 * channel. The responders read state from that session, its Collector and its Project. Some
 * branches also update the form fields lastAliveTime and configName, and several change the
 * calling thread's priority while they reply.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Microsoft.Win32;
using Pelreza.SpeedTrace.Migration;
using Pelreza.SpeedTrace.Migration.TraceOutputV1_3;
using Pelreza.SpeedTrace.TraceAgent;
using Pelreza.SpeedTrace.TraceAgent.RemoteObject;
using TraceSession = ProcessMonitoring.CollectorSession;

namespace App.Dialogs
{
    public partial class AgentForm : Form
    {
        #region SockMachine

        /// <summary>
        /// The request text is split on '$'. Element 0 is the command and element 1, if present, is
        /// the parameter. When the parameter contains the marker text from
        /// LocalizedText.Get(13189), it is split on '#' again and the second piece is parsed as
        /// rId. For example, if the marker check passes, "cmd$1234#7" gives cmd "cmd", rId 7 and a
        /// lookup of process 1234.
        /// </summary>
        private void SockMachine(ClientLink link, ClientLink.Channel session)
        {
            // The priority is raised for the whole handling of the request. Most branches, or the
            // responder they call, set it back to Normal after replying.
            System.Threading.Thread.CurrentThread.Priority = System.Threading.ThreadPriority.AboveNormal;

            var call = session.Request.ToString();
            string[] prm_split = call.Split('$');
            string cmd = null;
            var processInfoTotal = default(TraceSession);
            var rId = 0;
            string prm = null;
            // Any exception here is swallowed, so dispatch still runs with whatever was parsed
            // before the failure. For example, if the marker is present but nothing follows '#',
            // indexing or int.Parse throws. In that case prm is already set, but rId stays 0 and
            // processInfoTotal stays null.
            try {
                cmd = prm_split[0];
                if( prm_split.Length > 1 ) {
                    prm = prm_split[1];
                    var prmWithoutId = prm;
                    if( prm.Contains(LocalizedText.Get(13189)) )
                    {
                        var spPrmAndRId = prm.Split('#');
                        prmWithoutId = spPrmAndRId[0];
                        rId = int.Parse(spPrmAndRId[1]);
                    }
                    // A blank parameter skips the lookup, so processInfoTotal stays null. Each
                    // responder handles a null session in its own way.
                    if (prmWithoutId.Trim().Length > 0) {
                        long pid = 0;
                        // If the parameter parses as a long, it is treated as a process id;
                        // otherwise it is treated as a session key.
                        if( long.TryParse(prmWithoutId, out pid) ) {
                            processInfoTotal = ProcessRegistry.Find(pid);
                        } else {
                            processInfoTotal = SessionManager.Find(prmWithoutId);
                        }
                    }
                }
            } catch {}

            WriteTrace(cmd);

            // The branches are tested in order, and all but two use exact equality. The Configname
            // and RemoteCall checks use IndexOf, so they match those texts anywhere in the
            // command, but only if no earlier exact match was taken.
            if( cmd == LocalizedText.Get(13192) )
            {
                SendProgress(processInfoTotal, session);
            }
            else if( cmd == LocalizedText.Get(13229) )
            {
                SendPlatform(processInfoTotal, session);
            }
            else if( cmd == LocalizedText.Get(13260) )
            {
                SendLineCount(processInfoTotal, session);
            }
            else if( cmd == LocalizedText.Get(13297) )
            {
                SendProcessList(processInfoTotal, session);
            }
            else if( cmd == LocalizedText.Get(13326) )
            {
                SendSessionInfo(processInfoTotal, session);
            }
            else if( cmd == LocalizedText.Get(13357) )
            {
                SendRegistrySummary(processInfoTotal, session);
            }
            else if( cmd == LocalizedText.Get(13382) )
            {
                // An unsigned zero is sent as the reply.
                session.SendDatagram(0u);
                System.Threading.Thread.CurrentThread.Priority = System.Threading.ThreadPriority.Normal;
            }
            else if( cmd == Msg.s_Alive )
            {
                string sYes = Msg.s_Yes;

                // Stores the time of the latest liveness probe in a form field.
                lastAliveTime = DateTime.Now;

                session.SendDatagram(sYes);

                System.Threading.Thread.CurrentThread.Priority = System.Threading.ThreadPriority.Normal;
            }
            else if( cmd == Msg.s_FetchAmountOfLines )
            {
                FetchLines(processInfoTotal, session);
            }
            else if( cmd == Msg.s_RequestState )
            {
                RequestState(processInfoTotal, session);
            }
            else if( cmd == Msg.s_RequestConfigname )
            {
                RequestConfigName(processInfoTotal, session);
            }
            else if( cmd == Msg.s_MemoryInfo )
            {
                MemoryInfo(session);
            }
            else if( cmd.IndexOf(Msg.s_Configname) >= 0 )
            {
                // The name is whatever follows the first Msg.s_Configname.Length + 1 characters of
                // the command, whichever position IndexOf found the text at. The extra character
                // skips one separator.
                string _ConfigName = cmd.Substring(Msg.s_Configname.Length + 1);

                // The acknowledgement goes out before the new name is stored and traced.
                session.SendDatagram(new UDP_Ack());
                System.Threading.Thread.CurrentThread.Priority = System.Threading.ThreadPriority.Normal;

                configName = _ConfigName;

                WriteTrace(LocalizedText.Get(13391) + _ConfigName);
            }
            else if( cmd.IndexOf(Msg.s_RemoteCall) >= 0 )
            {
                session.SendDatagram(new UDP_Ack());
            }
            else if( cmd == Msg.s_GetComputerName )
            {
                session.SendDatagram(System.Environment.MachineName);
                System.Threading.Thread.CurrentThread.Priority = System.Threading.ThreadPriority.Normal;
            }
            else if( cmd == Msg.s_YouThere )
            {
                // Stores the sender's endpoint in ProcessRegistry before confirming presence to
                // it.
                var remoteEndPoint = session.client.RemoteEndPoint;
                ProcessRegistry.SetClientEndPoint(remoteEndPoint);
                session.SendDatagram(Msg.s_YeahImHere);
                System.Threading.Thread.CurrentThread.Priority = System.Threading.ThreadPriority.Normal;
            }
            else if( cmd == Msg.s_HelloFromTheClient )
            {
                session.SendDatagram(Msg.s_HelloToTheClient);
                System.Threading.Thread.CurrentThread.Priority = System.Threading.ThreadPriority.Normal;

                WriteTrace(LocalizedText.Get(13416) + Msg.s_HelloToTheClient);
            }
            else if( cmd == Msg.s_Start )
            {
                // rId is passed through to the start, stop and clear handlers; it is 0 when the
                // request carried no id suffix.
                StartProcessInfo(processInfoTotal, session, rId);
            }
            else if( cmd == Msg.s_Stop )
            {
                // Stop and ClearConfig acknowledge at once when no session could be resolved, so
                // the client still gets a reply.
                if( null == processInfoTotal )
                {
                    session.SendDatagram(new UDP_Ack());
                }
                else
                {
                    StopProcessInfo(processInfoTotal, session, rId);
                }
            }
            else if( cmd == Msg.s_ClearConfig )
            {
                if( null == processInfoTotal )
                {
                    session.SendDatagram(new UDP_Ack());
                }
                else
                {
                    ClearProcessInfo(processInfoTotal, session, rId);
                }
            }
            else if( cmd == Msg.s_SelfTermination )
            {
                SelfTermination(processInfoTotal, session);
            }
            else if( cmd == Msg.s_RecycleAppPool )
            {
                // The raw parameter is passed on, including any suffix; RecycleApplicationPool
                // strips the marker part itself.
                RecycleApplicationPool(processInfoTotal, session, prm);
            }
        }

        /// <summary>
        /// Only when the marker is found past position 0 is the pool name cut down: the text is
        /// taken from one character after the marker's position, and surrounding double quotes are
        /// trimmed. Any exception, including a null pool, is logged against the session and
        /// answered with a Nak instead of an Ack.
        /// </summary>
        private void RecycleApplicationPool(TraceSession processInfoTotal, ClientLink.Channel session, string pool)
        {
            try
            {
                int pos = pool.IndexOf(LocalizedText.Get(13189));
                if (pos > 0)
                {
                    pool = pool.Substring(pos + 1).Trim('"');
                }

                ConfigLoader.RecycleApplicationPool(pool);

                session.SendDatagram(new UDP_Ack());
            }
            catch( Exception e )
            {
                string s = LocalizedText.Get(13437) + e.Message;
                LogSessionMessage(processInfoTotal, s);
                session.SendDatagram(new UDP_Nak());
            }
        }

        /// <summary>
        /// Reads the default value of a ClassesRoot subkey, lowercases it and removes one text. If
        /// the result lacks a given ending, it is cut to four characters past the last occurrence
        /// of another text; for example, a match at index 10 keeps the first 14 characters. The
        /// result is null when the key is absent. If the lookup throws, for example because the
        /// default value is null, the result is error text rather than null.
        /// </summary>
        private string GetURLFromClassesRoot()
        {
            string sURL = null;
            RegistryKey hkey = null;
            try
            {
                hkey = Registry.ClassesRoot.OpenSubKey(LocalizedText.Get(13687), false);

                if (hkey != null)
                {
                    sURL = hkey.GetValue(null).ToString().ToLower().Replace(LocalizedText.Get(13734), "");
                    if (!sURL.EndsWith(LocalizedText.Get(13737)))
                    {
                        sURL = sURL.Substring(0, sURL.LastIndexOf(LocalizedText.Get(13744)) + 4);
                    }
                }
            }
            catch (Exception e)
            {
                sURL = string.Format(LocalizedText.Get(13753), e.GetType(), e.TargetSite, this.GetType());
            }
            finally
            {
                // The key is closed in finally, so the handle is released on both the success and
                // the exception paths.
                if (hkey != null)
                    hkey.Close();
            }

            return sURL;
        }

        /// <summary>
        /// Builds the progress reply as run info, separator, percent, separator, details, and sends
        /// it at Highest priority before resetting to Normal. With a null session the percent stays
        /// 100, and the two null texts add nothing to the reply.
        /// </summary>
        private TraceSession SendProgress(TraceSession processInfoTotal, ClientLink.Channel session)
        {
            System.Threading.Thread.CurrentThread.Priority = System.Threading.ThreadPriority.Highest;

            int percent = 100;
            if (processInfoTotal != null)
            {
                // Progress is treated as a fraction: its product with 100 is truncated toward
                // zero. For example, 0.456 gives 45, and 1.2 gives 120, which is then capped at
                // 100.
                percent = (int)(processInfoTotal.Progress * 100d);
            }
            if (percent > 100)
            {
                percent = 100;
            }

            var sb = new StringBuilder();
            string runInfo = processInfoTotal?.ProcessRunInfoTotal;
            sb.Append(runInfo).Append(LocalizedText.Get(13925)).Append(percent.ToString()).Append(LocalizedText.Get(13925)).Append(processInfoTotal?.GetDetails(runInfo));
            session.SendDatagram(sb.ToString());

            System.Threading.Thread.CurrentThread.Priority = System.Threading.ThreadPriority.Normal;
            return processInfoTotal;
        }

        /// <summary>
        /// The reply is always a header line followed by one line per process. A null session sends
        /// the header alone.
        /// </summary>
        private void SendProcessList(TraceSession processInfoTotal, ClientLink.Channel session)
        {
            var sb = new StringBuilder();
            string line = LocalizedText.Get(13928);
            sb.AppendLine(line);

            if (processInfoTotal == null)
            {
                session.SendDatagram(sb.ToString());
                return;
            }

            if (processInfoTotal.Friends != null)
            {
                // Iterating a copied list keeps the loop independent of later changes to Friends.
                // Friends without a Collector are skipped, and an exception on one entry drops
                // only that line.
                var friends = new List<TraceSession>(processInfoTotal.Friends);
                foreach (var friend in friends)
                {
                    try
                    {
                        if (friend.Collector == null)
                        {
                            continue;
                        }
                        line = FormatProcessLine(line, friend);
                        sb.AppendLine(line);
                    }
                    catch { }
                }
            }
            else
            {
                try
                {
                    line = FormatProcessLine(line, processInfoTotal);
                    sb.AppendLine(line);
                }
                catch { }
            }

            session.SendDatagram(sb.ToString());
        }

        /// <summary>
        /// Each metric falls back to the text from LocalizedText.Get(580) when reading it throws,
        /// for example when Metrics is null. A null Collector still throws to the caller, and both
        /// callers catch it.
        /// </summary>
        private static string FormatProcessLine(string line, TraceSession processInfoTotal)
        {
            string primary = LocalizedText.Get(580);
            try
            {
                primary = processInfoTotal.Metrics.Primary.ToString();
            }
            catch { }

            string secondary = LocalizedText.Get(580);
            try
            {
                secondary = processInfoTotal.Metrics.Secondary.ToString();
            }
            catch { }

            string tertiary = LocalizedText.Get(580);
            try
            {
                tertiary = processInfoTotal.Metrics.Tertiary.ToString();
            }
            catch { }

            Collector collector = processInfoTotal.Collector;
            line = string.Format(LocalizedText.Get(14138),
                collector.ProcessName,
                collector.ProcessId,
                collector.PlatformID,
                collector.CommandLineArguments.Replace(LocalizedText.Get(577), LocalizedText.Get(14209)),
                collector.State,
                primary,
                secondary,
                tertiary,
                processInfoTotal.ProcessRunInfoTotal);
            return line;
        }

        /// <summary>
        /// processCount comes from the first target computer's first target process. The active and
        /// pending numbers count the entries in SessionManager's lists whose Key equals this
        /// session's Key. For example, two matching active entries and one matching pending entry
        /// give 2 and 1.
        /// </summary>
        private void SendSessionInfo(TraceSession processInfoTotal, ClientLink.Channel session)
        {
            var sb = new StringBuilder();
            string header = LocalizedText.Get(14218);
            sb.AppendLine(header);

            if (processInfoTotal == null)
            {
                session.SendDatagram(sb.ToString());
                return;
            }

            int processCount = Convert.ToInt32(processInfoTotal.Project.TargetComputer[0].TargetProcess[0].Count);
            int activeCount = 0;
            int pendingCount = 0;

            List<TraceSession> activeSessions = SessionManager.GetActiveSessions();
            foreach (var active in activeSessions)
            {
                if (active.Key == processInfoTotal.Key)
                {
                    activeCount++;
                }
            }

            List<TraceSession> pendingSessions = SessionManager.GetPendingSessions();
            foreach (var pending in pendingSessions)
            {
                if (pending.Key == processInfoTotal.Key)
                {
                    pendingCount++;
                }
            }

            sb.AppendLine(string.Format(LocalizedText.Get(14410), processInfoTotal.Key, processInfoTotal.ArrivalTime, processCount, activeCount, pendingCount));
            session.SendDatagram(sb.ToString());
        }

        private void SendRegistrySummary(TraceSession processInfoTotal, ClientLink.Channel session)
        {
            session.SendDatagram(SessionManager.GetSummary());
        }

        private void SendLineCount(TraceSession processInfoTotal, ClientLink.Channel session)
        {
            // A missing session is reported as zero lines.
            session.SendDatagram(processInfoTotal?.GetLineCount() ?? 0L);
        }

        private void SendPlatform(TraceSession processInfoTotal, ClientLink.Channel session)
        {
            string platform;
            // The reply text depends only on the agent's configured 64-bit flag, not on the
            // session passed in.
            if (!SpeedTraceConfiguration.Is64Bit)
            {
                platform = LocalizedText.Get(14449);
            }
            else
            {
                platform = LocalizedText.Get(14454);
            }
            session.SendDatagram(platform);
        }

        /// <summary>
        /// Reports line counts and the form's blockSize in one message. Without a collector, every
        /// count keeps its default value.
        /// </summary>
        private void FetchLines(TraceSession processInfoTotal, ClientLink.Channel session)
        {
            Project project = processInfoTotal?.Project;
            UDP_LinesAndBlockSize linesAndBlockSize = new UDP_LinesAndBlockSize { BlockSize = blockSize };
            Collector collector = processInfoTotal?.Collector;
            if (collector != null)
            {
                linesAndBlockSize.NDebugLines = collector.GetDebugTextLinesIPT();
                linesAndBlockSize.NMethodInfoLines = collector.GetMethodCount();
                if (!project.TargetComputer[0].TargetProcess[0].TraceBuffer.AutoSaveToDisk)
                {
                    // Without disk auto-save, the trace count is scaled by 4/6, with the
                    // multiplication done before the integer division. For example, 600 gives 400
                    // and 7 gives 4.
                    linesAndBlockSize.NTraceDataLines = collector.GetTraceCount() * 4u / 6u;
                }
                else
                {
                    string traceDataFile = "";
                    try
                    {
                        // With auto-save on, the count comes from the size of the trace data file:
                        // its path is the run info plus a suffix, and its length is divided by 6.
                        // For example, 6000 bytes gives 1000. A path error or a missing file gives
                        // 0.
                        traceDataFile = processInfoTotal.ProcessRunInfoTotal + LocalizedText.Get(14459);
                    }
                    catch
                    {
                        traceDataFile = "";
                    }
                    if ("" == traceDataFile)
                    {
                        linesAndBlockSize.NTraceDataLines = 0L;
                    }
                    else if (File.Exists(traceDataFile))
                    {
                        linesAndBlockSize.NTraceDataLines = new FileInfo(traceDataFile).Length / 6L;
                    }
                    else
                    {
                        linesAndBlockSize.NTraceDataLines = 0L;
                    }
                }
            }

            session.SendDatagram(linesAndBlockSize);
            System.Threading.Thread.CurrentThread.Priority = System.Threading.ThreadPriority.Normal;

            // After the reply is sent, three header texts are traced, followed by the counts that
            // were sent.
            WriteTrace(LocalizedText.Get(14476));
            WriteTrace(LocalizedText.Get(14537));
            WriteTrace(LocalizedText.Get(14622));
            WriteTrace(linesAndBlockSize.ToMyString());
            System.Threading.Thread.CurrentThread.Priority = System.Threading.ThreadPriority.Normal;
        }
        #endregion
    }
}
