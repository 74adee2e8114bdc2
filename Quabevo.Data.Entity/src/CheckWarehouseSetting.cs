/*
 * Holds a warehouse stock-check schedule, which is either one date or a repeat every N months on a
 * given day, and keeps NextCheckDate current. The object listens to its own PropertyChanged, so
 * setting any other property reruns CalcNextCheckDate. FromMixParam and ToMixParam move the
 * setting to and from a MixParam row: the period name goes in Key and its parameters go in Value
 * as comma-separated text. The month helpers count from the first day of today's month, so their
 * results depend on the current date.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Quabevo.Data.Entity
{
    public class CheckWarehouseSetting : NotifyEntity
    {
        public CheckWarehouseSetting()
        {
            // The field is written before the handler is attached, so construction does no
            // recalculation and NextCheckDate starts null.
            _period = CheckWarehousePeriod.Month;
            PropertyChanged += CheckWarehouseSetting_PropertyChanged;
        }

        public CheckWarehousePeriod Period
        {
            get { return _period; }
            set
            {
                _period = value;
                NotifyOfPropertyChange(() => Period);
            }
        }

        public int? MonthIntervalOfMonthPeriod
        {
            get { return _monthIntervalOfMonthPeriod; }
            set
            {
                _monthIntervalOfMonthPeriod = value;
                NotifyOfPropertyChange(() => MonthIntervalOfMonthPeriod);
            }
        }

        public int? WhichDay
        {
            get { return _whichDay; }
            set
            {
                _whichDay = value;
                NotifyOfPropertyChange(() => WhichDay);
            }
        }

        public DateTime? OneTimeCheckDate
        {
            get { return _oneTimeCheckDate; }
            set
            {
                _oneTimeCheckDate = value;
                NotifyOfPropertyChange(() => OneTimeCheckDate);
            }
        }

        public DateTime? NextCheckDate
        {
            get { return _nextCheckDate; }
            set
            {
                _nextCheckDate = value;
                NotifyOfPropertyChange(() => NextCheckDate);
            }
        }
        private CheckWarehousePeriod _period;
        private int? _monthIntervalOfMonthPeriod;
        private int? _whichDay;
        private DateTime? _oneTimeCheckDate;
        private DateTime? _nextCheckDate;

        public override void ResetObservableCollection()
        {
        }

        /// <summary>
        /// Each setter used here raises a change event, which recalculates NextCheckDate as the
        /// fields fill in.
        /// </summary>
        public void FromMixParam(MixParam param)
        {
            Id = param.Id;
            AddedTime = param.AddedTime;
            UpdatedTime = param.UpdatedTime;

            try
            {
                //尝试解析
                Period = (CheckWarehousePeriod)Enum.Parse(typeof(CheckWarehousePeriod), param.Key);
                // Empty parts are dropped but spaces are kept, and int.Parse accepts the spaces
                // around a number, so the saved text "3 , 15" reads back as 3 and 15.
                var vParam = param.Value.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

                switch (Period)
                {
                    case CheckWarehousePeriod.OneTime:
                        OneTimeCheckDate = DateTime.Parse(vParam[0]);
                        break;
                    case CheckWarehousePeriod.Month:
                        MonthIntervalOfMonthPeriod = int.Parse(vParam[0]);
                        WhichDay = int.Parse(vParam[1]);
                        break;
                    // An unknown period lands in the catch below, as do an unknown Key, a missing
                    // part and unparsable text.
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
            catch (Exception)
            {
                //解析出现问题，就使用默认参数
                _period = CheckWarehousePeriod.Month;
                // The period reset above goes through the field and raises no event. These two
                // nulls do raise events, which leave NextCheckDate null. OneTimeCheckDate is left
                // as it was.
                MonthIntervalOfMonthPeriod = null;
                WhichDay = null;
            }
        }

        public MixParam ToMixParam()
        {
            return new MixParam()
            {
                Id = Id,
                AddedTime = AddedTime,
                UpdatedTime = UpdatedTime,
                ModuleType = MixParamModule.CheckWarehouse,
                Key = Period.ToString(),
                Value = GetParamName()
            };
        }

        /// <summary>
        /// A one-time setting writes its date as yyyy-MM-dd, and a month setting writes "interval ,
        /// day". Null month values give " , ", whose blank parts fail int.Parse when read back. A
        /// null date gives an empty string, which yields no parts. Both cases fall back to the
        /// defaults in FromMixParam.
        /// </summary>
        private string GetParamName()
        {
            var builder = new StringBuilder();

            switch (Period)
            {
                case CheckWarehousePeriod.OneTime:
                    builder.AppendFormat("{0:yyyy-MM-dd}", OneTimeCheckDate);
                    break;
                case CheckWarehousePeriod.Month:
                    builder.AppendFormat("{0} , {1}", MonthIntervalOfMonthPeriod.ToString(), WhichDay.ToString());
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            return builder.ToString();
        }

        /// <summary>
        /// NextCheckDate is cleared first, so every early return leaves it null. A month schedule
        /// needs an interval of 1 to 12 and a day of 1 to 31.
        /// </summary>
        public void CalcNextCheckDate()
        {
            NextCheckDate = null;

            switch (Period)
            {
                case CheckWarehousePeriod.OneTime:
                    if (OneTimeCheckDate == null)
                        return;

                    if (OneTimeCheckDate >= DateTime.Today)
                    {
                        NextCheckDate = OneTimeCheckDate;
                    }
                    break;
                case CheckWarehousePeriod.Month:
                    if (MonthIntervalOfMonthPeriod == null || WhichDay == null)
                        return;

                    if (MonthIntervalOfMonthPeriod >= 1 && MonthIntervalOfMonthPeriod <= 12 && WhichDay >= 1 && WhichDay <= 31)
                    {
                        NextCheckDate = GetNextCheckDateOfMonth();
                    }
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// The one-time date is returned if it is today or later, and it is not compared with
        /// deadline.
        /// </summary>
        public List<DateTime> GetNextCheckDateUntilDdeadline(DateTime deadline)
        {
            var dateTimes = new List<DateTime>();

            switch (Period)
            {
                case CheckWarehousePeriod.OneTime:
                    if (OneTimeCheckDate != null)
                    {
                        if (OneTimeCheckDate.Value >= DateTime.Today)
                        {
                            dateTimes.Add(OneTimeCheckDate.Value);
                        }
                    }
                    break;
                case CheckWarehousePeriod.Month:
                    dateTimes.AddRange(GetNextCheckDateOfMonthUntiDdeadline(deadline));
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            return dateTimes;
        }

        /// <summary>
        /// Uses this month's date if it has not passed, and otherwise the date one interval ahead.
        /// That date falls in a later month when the interval is at least 1, so it is never null.
        /// </summary>
        private DateTime GetNextCheckDateOfMonth()
        {
            var checkDate = GetNextCheckDateOfMonthForCurrentMonth();
            if (checkDate != null)
                return checkDate.Value;

            checkDate = GetNextCheckDateOfMonthCommon(1);
            return checkDate.Value;
        }

        private DateTime? GetNextCheckDateOfMonthForCurrentMonth()
        {
            return GetNextCheckDateOfMonthCommon(0);
        }

        /// <summary>
        /// Moves from the first of today's month by interval × index months, then adds WhichDay - 1
        /// days, capped at that month's last day. Example: interval 3, index 1 and day 31 give the
        /// last day of the month three months ahead when that month has 30 days. A date before
        /// today gives null.
        /// </summary>
        private DateTime? GetNextCheckDateOfMonthCommon(int index)
        {
            var now = DateTime.Today;

            var monthFirstDay = new DateTime(now.Year, now.Month, 1).AddMonths(MonthIntervalOfMonthPeriod.Value * index);
            var monthLastDay = monthFirstDay.AddMonths(1).AddDays(-1);
            DateTime? checkDate = monthFirstDay.AddDays(WhichDay.Value - 1);

            if (checkDate >= monthLastDay)
            {
                checkDate = monthLastDay;
            }

            if (checkDate < now)
            {
                checkDate = null;
            }

            return checkDate;
        }

        /// <summary>
        /// The interval must be at least 1, because otherwise the loop never moves past deadline.
        /// The loop stops at the first date after deadline. Example: with interval 2 and a deadline
        /// five months ahead, it adds the dates two and four months ahead and stops at six.
        /// </summary>
        private List<DateTime> GetNextCheckDateOfMonthUntiDdeadline(DateTime deadline)
        {
            var list = new List<DateTime>();

            if (MonthIntervalOfMonthPeriod == null || WhichDay == null || MonthIntervalOfMonthPeriod < 1)
                return list;

            var checkDate = GetNextCheckDateOfMonthForCurrentMonth();
            if (checkDate != null && checkDate.Value <= deadline)
            {
                list.Add(checkDate.Value);
            }

            int index = 1;

            do
            {
                checkDate = GetNextCheckDateOfMonthCommon(index);
                if (checkDate.Value <= deadline)
                {
                    list.Add(checkDate.Value);
                }

                index++;
            } while (checkDate.Value <= deadline);

            return list;
        }

        private void CheckWarehouseSetting_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {

            // CalcNextCheckDate sets NextCheckDate itself, so reacting to that change would
            // recurse forever.
            if (e.PropertyName == "NextCheckDate")
            {
                return;
            }

            CalcNextCheckDate();
        }
    }
}
