// Part of the in-process quote server stand-in (replaces the H5 quote server): one product's trading
// day as a run of 10-second steps through the market's trade sections. Each step moves the price
// by -2..+2 ticks, kept inside the day's price limits, and trades a volume; both come from a random
// sequence seeded by the product code and the date, so a day always plays the same way. An earlier
// day ends where the next one starts, so its previous close is worked back from the seed price.
using System;
using System.Collections.Generic;
using System.Linq;
using Hundsun.Framework.H5Common;

namespace Hundsun.Framework.H5Service
{
    internal class H5PricePath
    {
        public const int StepSeconds = 10;

        public DateTime Date;
        public decimal PreClose;
        public decimal UpLimit;
        public decimal DownLimit;
        /// <summary>Second of the day at which each step ends.</summary>
        public int[] StepEnd;
        public decimal[] Price;
        public long[] Volume;

        /// <summary>
        /// The day of the given date for a product whose previous close today is seed.PreClose.
        /// </summary>
        public static H5PricePath Of(H5SeedProduct seed, List<TradeSection> sections, DateTime date)
        {
            decimal close = seed.PreClose;
            DateTime day = DateTime.Today;
            while (day > date.Date)
            {
                // Going back a day: that day closed at the next day's previous close.
                day = day.AddDays(-1);
                int[] moves = Moves(seed.Code, day, StepCount(sections), null);
                close = Math.Max(seed.Tick, close - moves.Sum() * seed.Tick);
            }
            return new H5PricePath(seed, sections, date.Date, close);
        }

        private H5PricePath(H5SeedProduct seed, List<TradeSection> sections, DateTime date, decimal preClose)
        {
            Date = date;
            PreClose = preClose;
            UpLimit = ToTick(preClose * (100 + seed.Limit) / 100, seed.Tick);
            DownLimit = ToTick(preClose * (100 - seed.Limit) / 100, seed.Tick);
            StepEnd = sections.SelectMany(s => Enumerable.Range(0, (s.CloseMin - s.OpenMin) * 60 / StepSeconds)
                .Select(i => s.OpenMin * 60 + (i + 1) * StepSeconds)).ToArray();
            Volume = new long[StepEnd.Length];
            int[] moves = Moves(seed.Code, date, StepEnd.Length, Volume);
            Price = new decimal[StepEnd.Length];
            decimal price = preClose;
            for (int i = 0; i < moves.Length; i++)
            {
                decimal next = price + moves[i] * seed.Tick;
                price = next > UpLimit || next < DownLimit ? price - moves[i] * seed.Tick : next;
                Price[i] = price;
            }
        }

        /// <summary>
        /// Steps that have ended by the given time of this day.
        /// </summary>
        public int Elapsed(DateTime now)
        {
            if (now.Date > Date)
            {
                return StepEnd.Length;
            }
            if (now.Date < Date)
            {
                return 0;
            }
            int second = (int)now.TimeOfDay.TotalSeconds;
            return StepEnd.Count(end => end <= second);
        }

        public static decimal ToTick(decimal price, decimal tick)
        {
            return Math.Round(price / tick, 0) * tick;
        }

        private static int StepCount(List<TradeSection> sections)
        {
            return sections.Sum(s => (s.CloseMin - s.OpenMin) * 60 / StepSeconds);
        }

        private static int[] Moves(string code, DateTime date, int count, long[] volume)
        {
            int seed = int.Parse(date.ToString("yyyyMMdd"));
            foreach (char c in code)
            {
                seed = unchecked(seed * 31 + c);
            }
            Random random = new Random(seed);
            int[] moves = new int[count];
            for (int i = 0; i < count; i++)
            {
                moves[i] = random.Next(-2, 3);
                int traded = random.Next(1, 30);
                if (volume != null)
                {
                    volume[i] = traded;
                }
            }
            return moves;
        }
    }
}
