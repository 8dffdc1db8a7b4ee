/*
 * IO timing parameter names for GPIO and OVT GPIO pads: input delays at two vtrip settings, and
 * output, output enable and output disable delays at four drivesel settings and a slow setting,
 * each with a rise and a fall value. The plain GPIO block comes first and holds 34 names, and the
 * OVT block repeats it in the same order. Four newer pad names follow at the end. The order listed
 * sets each ordinal, so inserting a name moves every name after it.
 */
namespace NorleNo.Device.FitterPSoC.MxS40.TimingAnalyzer
{
	internal enum CyMxS40IOParam
	{
		/// <summary>
		/// Pad to d_in delays for vtrip0 and vtrip1, rise then fall, with ordinals 0 to 3.
		/// </summary>
		s40iolib_gpio_pad_d_in_combinational_vtrip0_rise,
		s40iolib_gpio_pad_d_in_combinational_vtrip0_fall,
		s40iolib_gpio_pad_d_in_combinational_vtrip1_rise,
		s40iolib_gpio_pad_d_in_combinational_vtrip1_fall,
		
		/// <summary>
		/// d_out to pad delays for drivesel0 to drivesel3, rise then fall, with ordinals 4 to 11.
		/// </summary>
		s40iolib_gpio_d_out_pad_combinational_drivesel0_rise,
		s40iolib_gpio_d_out_pad_combinational_drivesel0_fall,
		s40iolib_gpio_d_out_pad_combinational_drivesel1_rise,
		s40iolib_gpio_d_out_pad_combinational_drivesel1_fall,
		s40iolib_gpio_d_out_pad_combinational_drivesel2_rise,
		s40iolib_gpio_d_out_pad_combinational_drivesel2_fall,
		s40iolib_gpio_d_out_pad_combinational_drivesel3_rise,
		s40iolib_gpio_d_out_pad_combinational_drivesel3_fall,

		/// <summary>
		/// The slow form of the output delay, with ordinals 12 and 13.
		/// </summary>
		s40iolib_gpio_d_out_pad_combinational_slow_rise,
		s40iolib_gpio_d_out_pad_combinational_slow_fall,
		
		/// <summary>
		/// Output enable delays for drivesel0 to drivesel3, with ordinals 14 to 21.
		/// </summary>
		s40iolib_gpio_d_out_en_pad_enable_drivesel0_rise,
		s40iolib_gpio_d_out_en_pad_enable_drivesel0_fall,
		s40iolib_gpio_d_out_en_pad_enable_drivesel1_rise,
		s40iolib_gpio_d_out_en_pad_enable_drivesel1_fall,
		s40iolib_gpio_d_out_en_pad_enable_drivesel2_rise,
		s40iolib_gpio_d_out_en_pad_enable_drivesel2_fall,
		s40iolib_gpio_d_out_en_pad_enable_drivesel3_rise,
		s40iolib_gpio_d_out_en_pad_enable_drivesel3_fall,

		/// <summary>
		/// The slow form of the output enable delay, with ordinals 22 and 23.
		/// </summary>
		s40iolib_gpio_d_out_en_pad_enable_slow_rise,
		s40iolib_gpio_d_out_en_pad_enable_slow_fall,

		/// <summary>
		/// Output disable delays for drivesel0 to drivesel3, with ordinals 24 to 31.
		/// </summary>
		s40iolib_gpio_d_out_en_pad_disable_drivesel0_rise,
		s40iolib_gpio_d_out_en_pad_disable_drivesel0_fall,
		s40iolib_gpio_d_out_en_pad_disable_drivesel1_rise,
		s40iolib_gpio_d_out_en_pad_disable_drivesel1_fall,
		s40iolib_gpio_d_out_en_pad_disable_drivesel2_rise,
		s40iolib_gpio_d_out_en_pad_disable_drivesel2_fall,
		s40iolib_gpio_d_out_en_pad_disable_drivesel3_rise,
		s40iolib_gpio_d_out_en_pad_disable_drivesel3_fall,

		/// <summary>
		/// The slow form of the output disable delay, with ordinals 32 and 33, which closes the
		/// 34-name GPIO block.
		/// </summary>
		s40iolib_gpio_d_out_en_pad_disable_slow_rise,
		s40iolib_gpio_d_out_en_pad_disable_slow_fall,

		/// <summary>
		/// The OVT block repeats the 34 GPIO names in the same order, so each OVT ordinal is its
		/// GPIO match plus 34. For example, vtrip0_rise is 0 for GPIO and 34 for OVT.
		/// </summary>
		s40iolib_gpio_ovt_pad_d_in_combinational_vtrip0_rise,
		s40iolib_gpio_ovt_pad_d_in_combinational_vtrip0_fall,
		s40iolib_gpio_ovt_pad_d_in_combinational_vtrip1_rise,
		s40iolib_gpio_ovt_pad_d_in_combinational_vtrip1_fall,

		s40iolib_gpio_ovt_d_out_pad_combinational_drivesel0_rise,
		s40iolib_gpio_ovt_d_out_pad_combinational_drivesel0_fall,
		s40iolib_gpio_ovt_d_out_pad_combinational_drivesel1_rise,
		s40iolib_gpio_ovt_d_out_pad_combinational_drivesel1_fall,
		s40iolib_gpio_ovt_d_out_pad_combinational_drivesel2_rise,
		s40iolib_gpio_ovt_d_out_pad_combinational_drivesel2_fall,
		s40iolib_gpio_ovt_d_out_pad_combinational_drivesel3_rise,
		s40iolib_gpio_ovt_d_out_pad_combinational_drivesel3_fall,

		s40iolib_gpio_ovt_d_out_pad_combinational_slow_rise,
		s40iolib_gpio_ovt_d_out_pad_combinational_slow_fall,

		s40iolib_gpio_ovt_d_out_en_pad_enable_drivesel0_rise,
		s40iolib_gpio_ovt_d_out_en_pad_enable_drivesel0_fall,
		s40iolib_gpio_ovt_d_out_en_pad_enable_drivesel1_rise,
		s40iolib_gpio_ovt_d_out_en_pad_enable_drivesel1_fall,
		s40iolib_gpio_ovt_d_out_en_pad_enable_drivesel2_rise,
		s40iolib_gpio_ovt_d_out_en_pad_enable_drivesel2_fall,
		s40iolib_gpio_ovt_d_out_en_pad_enable_drivesel3_rise,
		s40iolib_gpio_ovt_d_out_en_pad_enable_drivesel3_fall,

		s40iolib_gpio_ovt_d_out_en_pad_enable_slow_rise,
		s40iolib_gpio_ovt_d_out_en_pad_enable_slow_fall,

		s40iolib_gpio_ovt_d_out_en_pad_disable_drivesel0_rise,
		s40iolib_gpio_ovt_d_out_en_pad_disable_drivesel0_fall,
		s40iolib_gpio_ovt_d_out_en_pad_disable_drivesel1_rise,
		s40iolib_gpio_ovt_d_out_en_pad_disable_drivesel1_fall,
		s40iolib_gpio_ovt_d_out_en_pad_disable_drivesel2_rise,
		s40iolib_gpio_ovt_d_out_en_pad_disable_drivesel2_fall,
		s40iolib_gpio_ovt_d_out_en_pad_disable_drivesel3_rise,
		s40iolib_gpio_ovt_d_out_en_pad_disable_drivesel3_fall,

		s40iolib_gpio_ovt_d_out_en_pad_disable_slow_rise,
		s40iolib_gpio_ovt_d_out_en_pad_disable_slow_fall,
		// The names the newer models read from the timing parameter file.
		s40iolib_gpio_traditional_pad_rise,
		/// <summary>
		/// After 68 earlier names, traditional_pad_rise is 68, this name is 69, and the vtrip_ctl
		/// pair takes 70 and 71.
		/// </summary>
		s40iolib_gpio_traditional_pad_fall,
		s40iolib_gpio_vtrip_ctl_pad_rise,
		s40iolib_gpio_vtrip_ctl_pad_fall,
	}
}
