/*
 * Exposes the feedback survey page to automation by forwarding each request to the plugin or its
 * tool window. Every member runs its work in a lambda given to SafeCall, or SafeCallCustom for
 * IsOpen, and resolves the plugin afresh through GetPlugin. Window-bound members check
 * AutoToolWindow.Active first and return a "not open" error when it is false. The survey-state
 * queries (category, last survey time, surveyed flag, count, URL, do-not-ask getter) go to the
 * plugin itself and skip that check. Out values are written to captured locals inside the lambda
 * and copied out after SafeCall returns, so an early error leaves the initial defaults in place.
 */
using System;
using System.Collections.Generic;
using NorleNo.Common.Base;
using NorleNo.Framework;
using NorleNo.CyAutomation;

namespace NorleNo.FeedbackPage
{
    public class CyAutoGdeComponentNps : CyAutoFwkBase, ICyAutoFwkComponentNps
    {
        /// <summary>
        /// Held weakly so this automation object does not keep the plugin alive; it is resolved
        /// again on every call instead of being cached as a strong reference.
        /// </summary>
        private readonly WeakReference m_plugin;

        public CyAutoGdeComponentNps(NorleNoFramework fwk, CyFeedbackPagePlugin plugin)
            : base(fwk)
        {
            m_plugin = new WeakReference(plugin);
        }

        protected CyFeedbackPagePlugin GetPlugin()
        {
            // Turns the weak reference back into a plugin for one call, passing along the message
            // that names access after application tear down.
            return Strong<CyFeedbackPagePlugin>(m_plugin, "Internal Error -- accessing PSoC Creator internals after application tear down");
        }

        public bool IsOpen
        {
            get
            {
                // The lambda yields the window's Active flag as a bool rather than a CyAutoErr, so
                // it goes through SafeCallCustom instead of SafeCall.
                return SafeCallCustom(() =>
                {
                    var plugin = GetPlugin();
                    return plugin.AutoToolWindow.Active;
                });
            }
        }

        public CyAutoErr Open()
        {
            var result = SafeCall(() =>
                {
                    var plugin = GetPlugin();
                    // No Active check here: the method reports Ok once AutoOpenToolwindow returns,
                    // whether or not the window was already open.
                    plugin.AutoOpenToolwindow();

                    return CyAutoErr.Ok;
                });
            return result;
        }

        public CyAutoErr GetDisplayedCompNames(out IEnumerable<string> compNames)
        {
            // Starts as an empty list, so a caller gets an empty sequence rather than null when
            // the page is closed or the call fails.
            var _compNames = new List<string>();
            var result = SafeCall(() =>
                {
                    var plugin = GetPlugin();
                    if (!plugin.AutoToolWindow.Active)
                    {
                        return new CyAutoErr("The Feedback page is not open.");
                    }

                    // Copies the names into a new list, so later changes in the window do not show
                    // through the returned sequence.
                    _compNames = new List<string>(plugin.AutoToolWindow.AutoGetDisplayedCompNames());
                    return CyAutoErr.Ok;
                }
            );
            // Out parameters cannot be captured by a lambda, so the captured local carries the
            // value out and is assigned only after SafeCall returns.
            compNames = _compNames;
            return result;
        }

        public CyAutoErr ShowMe5NewComponentsToRate()
        {
            var result = SafeCall(() =>
                {
                    var plugin = GetPlugin();
                    if (!plugin.AutoToolWindow.Active)
                    {
                        return new CyAutoErr("The Feedback page is not open.");
                    }

                    // The window's own result is converted with CreateAutoErr, so its outcome
                    // reaches the caller unchanged apart from the type.
                    return CyAutoHost.CreateAutoErr(plugin.AutoToolWindow.AutoShowMe5NewComponentsToRate());
                }
            );
            return result;
        }

        public CyAutoErr GetSurveyCategory(out CyAutoComponentNpsCategory category)
        {
            // Defaults to the enum's zero value, which is also what the caller receives when the
            // plugin result is not Ok.
            var _category = (CyAutoComponentNpsCategory)0;
            var result = SafeCall(() =>
                {
                    var plugin = GetPlugin();
                    var rslt = plugin.AutoGetCategory();
                    // On failure the category falls back to zero, but the error itself is still
                    // passed on through CreateAutoErr(rslt.Error).
                    _category = rslt.IsOk ? rslt.Value : 0;
                    return CyAutoHost.CreateAutoErr(rslt.Error);
                }
            );
            category = _category;
            return result;
        }

        public CyAutoErr GetLastSurveyedTime(out DateTime lastSurveyTime)
        {
            // The default DateTime, its minimum value, doubles as the "no value" result on every
            // error path.
            DateTime _lastSurveyTime = new DateTime();
            var result = SafeCall(() =>
                {
                    var plugin = GetPlugin();
                    var rslt = plugin.AutoGetLastSurveyTime();
                    _lastSurveyTime = rslt.IsOk ? rslt.Value : new DateTime();
                    return CyAutoHost.CreateAutoErr(rslt.Error);
                }
            );
            lastSurveyTime = _lastSurveyTime;
            return result;
        }

        public CyAutoErr GetIsSurveyed(string compName, out bool isSurveyed)
        {
            var _isSurveyed = false;
            var result = SafeCall(() =>
                {
                    var plugin = GetPlugin();
                    // compName is forwarded unchecked; an unknown name is reported only through
                    // rslt's error, and the flag then stays false.
                    var rslt = plugin.AutoGetIsSurveyed(compName);
                    _isSurveyed = rslt.IsOk ? rslt.Value : false;
                    return CyAutoHost.CreateAutoErr(rslt.Error);
                }
            );
            isSurveyed = _isSurveyed;
            return result;
        }

        public CyAutoErr GetCount(string compName, out uint count)
        {
            var _count = (uint)0;
            var result = SafeCall(() =>
                {
                    var plugin = GetPlugin();
                    var rslt = plugin.AutoGetCount(compName);
                    // The cast wraps both branches, so the failure path yields 0u just as the
                    // success path yields the plugin's count.
                    _count = (uint)(rslt.IsOk ? rslt.Value : 0);
                    return CyAutoHost.CreateAutoErr(rslt.Error);
                }
            );
            count = _count;
            return result;
        }

        public CyAutoErr GetUrl(string compName, out string url)
        {
            string _url = null;
            var result = SafeCall(() =>
                {
                    var plugin = GetPlugin();
                    var rslt = plugin.AutoGetUrl(compName);
                    // On failure the URL is null, so callers must check the returned CyAutoErr
                    // before using it.
                    _url = rslt.IsOk ? rslt.Value : null;
                    return CyAutoHost.CreateAutoErr(rslt.Error);
                }
            );
            url = _url;
            return result;
        }

        public CyAutoErr GetDoNotAskMeAgain(out bool value)
        {
            bool _value = false;
            var result = SafeCall(() =>
                {
                    var plugin = GetPlugin();
                    // Unlike SetDoNotAskMeAgain, this reads the setting from the plugin and needs
                    // no open window; it reports Ok once the call returns.
                    _value = plugin.AutoGetDoNotAskMeAgain();
                    return CyAutoErr.Ok;
                }
            );
            value = _value;
            return result;
        }

        public CyAutoErr SetDoNotAskMeAgain(bool value)
        {
            var result = SafeCall(() =>
                {
                    var plugin = GetPlugin();
                    if (!plugin.AutoToolWindow.Active)
                    {
                        return new CyAutoErr("The Feedback page is not open.");
                    }

                    // The setter goes through the tool window, so it needs the page open even
                    // though the matching getter does not.
                    return CyAutoHost.CreateAutoErr(plugin.AutoToolWindow.AutoSetDoNotShowAgain(value));
                }
            );
            return result;
        }

        public CyAutoErr GetAllowGaldeniaToContact(out bool value)
        {
            bool _value = false;
            var result = SafeCall(() =>
                {
                    var plugin = GetPlugin();
                    if (!plugin.AutoToolWindow.Active)
                    {
                        return new CyAutoErr("The Feedback page is not open.");
                    }
                    // Read from the window, so a closed page yields the error and false rather
                    // than a stored value.
                    _value = plugin.AutoToolWindow.AutoGetAllowGaldeniaToContact();
                    return CyAutoErr.Ok;
                }
            );
            value = _value;
            return result;
        }

        public CyAutoErr SetAllowGaldeniaToContact(bool value)
        {
            var result = SafeCall(() =>
                {
                    var plugin = GetPlugin();
                    if (!plugin.AutoToolWindow.Active)
                    {
                        return new CyAutoErr("The Feedback page is not open.");
                    }

                    // The window's result is converted to CyAutoErr, so a rejected change surfaces
                    // as that error.
                    return CyAutoHost.CreateAutoErr(plugin.AutoToolWindow.AutoSetAllowGaldeniaToContact(value));
                }
            );
            return result;
        }

        public CyAutoErr GetEmailPhone(out string value)
        {
            string _value = null;
            var result = SafeCall(() =>
            {
                var plugin = GetPlugin();
                if (!plugin.AutoToolWindow.Active)
                {
                    return new CyAutoErr("The Feedback page is not open.");
                }
                // The out value stays null when the page is closed, so null alone does not mean no
                // email or phone was entered.
                _value = plugin.AutoToolWindow.AutoGetEmailPhone();
                return CyAutoErr.Ok;
            }
            );
            value = _value;
            return result;
        }

        public CyAutoErr SetEmailPhone(string value)
        {
            var result = SafeCall(() =>
            {
                var plugin = GetPlugin();
                if (!plugin.AutoToolWindow.Active)
                {
                    return new CyAutoErr("The Feedback page is not open.");
                }

                // The value is passed straight to the window; any checking of its contents happens
                // there.
                return CyAutoHost.CreateAutoErr(plugin.AutoToolWindow.AutoSetEmailPhone(value));
            }
            );
            return result;
        }

        public CyAutoErr SetScore(string compName, int score)
        {
            var result = SafeCall(() =>
                {
                    var plugin = GetPlugin();
                    if (!plugin.AutoToolWindow.Active)
                    {
                        return new CyAutoErr("The Feedback page is not open.");
                    }
                    // The window's result for the score is converted as it stands, so an
                    // out-of-range score or unknown component is reported only if the window flags
                    // it.
                    var rslt = plugin.AutoToolWindow.AutoSetScore(compName, score);
                    return CyAutoHost.CreateAutoErr(rslt);
                }
            );
            return result;
        }

        public CyAutoErr GetScore(string compName, out int score)
        {
            // -99 is the out value when the page is not open, which keeps it apart from any score
            // the window returns.
            var _score = -99;
            var result = SafeCall(() =>
                {
                    var plugin = GetPlugin();
                    if (!plugin.AutoToolWindow.Active)
                    {
                        return new CyAutoErr("The Feedback page is not open.");
                    }
                    _score = plugin.AutoToolWindow.AutoGetScore(compName);
                    // Only values below -1 count as "component not found"; -1 itself passes as Ok.
                    // For example, if AutoGetScore returns -2 the caller gets the error with score
                    // -2, but a return of -1 gives Ok with score -1.
                    if (_score < -1)
                    {
                        return new CyAutoErr("Cannot get score. Component not found.");
                    }
                    return CyAutoErr.Ok;
                }
            );
            score = _score;
            return result;
        }

        public CyAutoErr SetFeedback(string compName, string feedback)
        {
            var result = SafeCall(() =>
                {
                    var plugin = GetPlugin();
                    if (!plugin.AutoToolWindow.Active)
                    {
                        return new CyAutoErr("The Feedback page is not open.");
                    }
                    var rslt = plugin.AutoToolWindow.AutoSetFeedback(compName, feedback);
                    return CyAutoHost.CreateAutoErr(rslt);
                }
            );
            return result;
        }

        public CyAutoErr GetFeedback(string compName, out string feedback)
        {
            string _feedback = null;
            var result = SafeCall(() =>
                {
                    var plugin = GetPlugin();
                    if (!plugin.AutoToolWindow.Active)
                    {
                        return new CyAutoErr("The Feedback page is not open.");
                    }
                    _feedback = plugin.AutoToolWindow.AutoGetFeedback(compName);
                    // Null means the component was not found; an empty string is a valid answer
                    // and returns Ok.
                    if (_feedback == null)
                    {
                        return new CyAutoErr("Cannot get feedback. Component not found.");
                    }
                    return CyAutoErr.Ok;
                }
            );
            // On any error path the out value is null, either its initial value or the null that
            // signalled a missing component.
            feedback = _feedback;
            return result;
        }

        public CyAutoErr SubmitNps(bool reallySendSurvey)
        {
            var result = SafeCall(
                () =>
                {
                    var plugin = GetPlugin();
                    if (!plugin.AutoToolWindow.Active)
                    {
                        return new CyAutoErr("The Feedback page is not open.");
                    }

                    // reallySendSurvey is only forwarded; whether the survey is actually sent is
                    // decided by the tool window.
                    return CyAutoHost.CreateAutoErr(plugin.AutoToolWindow.AutoSubmitNps(reallySendSurvey));
                }
            );
            return result;
        }
    }
}
