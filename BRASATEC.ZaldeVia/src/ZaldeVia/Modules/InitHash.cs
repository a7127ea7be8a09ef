/*
 * Fills a caller-supplied string dictionary with a fixed table that pairs long descriptive keys
 * with short underscore-prefixed codes, plus one differently shaped entry at the start. The class
 * holds no state apart from one compile-time integer constant. All the work happens in
 * InitializeHash, a straight run of Dictionary.Add calls with no branching. The passed dictionary
 * is changed in place and nothing is returned, so the caller owns the table and chooses its key
 * comparer. Add rejects keys already present, so the call succeeds only on a dictionary that holds
 * none of these keys, and a second call on the same instance throws.
 */
using System.Collections.Generic;

namespace BRASATEC.ZaldeVia.Modules
{
    /// <summary>
    /// A static class cannot be instantiated, so the table exists only in the dictionaries callers
    /// pass in. Each call repeats every Add.
    /// </summary>
    public static class InitHash
    {
        /// <summary>
        /// Because this is a const, its value is copied into each referencing assembly when that
        /// assembly is compiled. Changing it here does not reach callers that are already built
        /// until they are recompiled. InitializeHash does not read it.
        /// </summary>
        public const int g_vntObfuscationHashID = 1657730843;
   
        /// <summary>
        /// oHash must be non-null; otherwise the first Add dereferences null and throws
        /// NullReferenceException before anything is stored. If a key is already present, Add
        /// throws ArgumentException at that entry, and every entry added before it stays in the
        /// dictionary. A failure part-way therefore leaves a half-filled table, so a caller that
        /// retries must clear the dictionary or use a new one. Later lookups use the dictionary's
        /// own comparer, which this method does not set. With the default ordinal comparer,
        /// "barColor", "bar_color" and "barBgColor" remain three distinct keys.
        /// </summary>
        public static void InitializeHash(Dictionary<string, string> oHash)
        {

            // Added first, and unlike every later entry: its key starts with "::" and its value is
            // a compound string that also contains "::". It does not follow the single
            // underscore-plus-letters pattern the rest of the table uses.
            oHash.Add("::GlobalQuestNameLookup", "9_14_2::_ahp");
            // From here on, each value is "_" followed by letters counted like spreadsheet
            // columns: "_a" to "_z", then "_aa", "_ab" and so on. The codes run from "_a" up to
            // "_qf". That span holds 26 single letters, plus 16 full two-letter runs from "aa" to
            // "pz" (416 codes), plus "qa" to "qf" (6 codes), for 448 in total. This equals the
            // number of entries from this one to the end.
            oHash.Add("acaExerciseName1", "_a");
            oHash.Add("acaExerciseName2", "_b");
            oHash.Add("acbc1", "_c");
            oHash.Add("acbc2", "_d");
            oHash.Add("acbc_cond_price", "_e");
            oHash.Add("acbc_prohibited", "_f");
            oHash.Add("accept_text", "_g");
            oHash.Add("add_after_round", "_h");
            oHash.Add("adm_mode", "_i");
            oHash.Add("admin_css", "_j");
            oHash.Add("admin_label", "_k");
            oHash.Add("after_byo", "_l");
            oHash.Add("align", "_m");
            oHash.Add("align_common_attributes", "_n");
            oHash.Add("allow_early_breakout", "_o");
            oHash.Add("allow_unsupported_browsers", "_p");
            oHash.Add("alt_colors", "_q");
            oHash.Add("alt_study_name", "_r");
            oHash.Add("anchor_header", "_s");
            oHash.Add("anchor_labels_format", "_t");
            oHash.Add("anchor_list", "_u");
            oHash.Add("anchors", "_v");
            oHash.Add("associated_data", "_w");
            oHash.Add("at_least_text", "_x");
            oHash.Add("at_most_text", "_y");
            oHash.Add("att_label_position", "_z");
            // The counting rolls over here: after "_z" on the entry above, the next code becomes
            // two letters, "_aa", just as column Z is followed by AA.
            oHash.Add("att_twiddle_method", "_aa");
            oHash.Add("attribute", "_ab");
            oHash.Add("attribute_list", "_ac");
            oHash.Add("attribute_settings", "_ad");
            oHash.Add("attributes", "_ae");
            oHash.Add("attributes_header", "_af");
            oHash.Add("attributes_header_align", "_ag");
            oHash.Add("atts_first_stage", "_ah");
            oHash.Add("atts_last_stage", "_ai");
            oHash.Add("avoid_dominated", "_aj");
            oHash.Add("back_color", "_ak");
            oHash.Add("background_color", "_al");
            oHash.Add("bandit_maxdiff", "_am");
            // Codes are assigned by comparing the keys in lowercase, character by character, not
            // by the order of the listing. "bar_color" sorts before "barbgcolor" because "_" (95)
            // is below "b" (98), so it takes "_an", and "barBgColor" and "barColor" follow with
            // "_ao" and "_ap". The listing itself is in ordinal order, where uppercase "B" (66)
            // and "C" (67) sort before "_". That is why these three codes appear out of step.
            oHash.Add("barBgColor", "_ao");
            oHash.Add("barColor", "_ap");
            oHash.Add("bar_color", "_an");
            oHash.Add("base_price", "_aq");
            oHash.Add("best_bgcolor", "_ar");
            oHash.Add("best_header", "_as");
            oHash.Add("best_label", "_at");
            oHash.Add("best_only", "_au");
            oHash.Add("best_selected_graphic", "_av");
            oHash.Add("best_worst", "_aw");
            // Here the two orders agree: "bgColor" is a prefix of "bgcolor1" once lowercased, so
            // it gets the lower code "_ax". It is also listed first, since "C" sorts below "c".
            oHash.Add("bgColor", "_ax");
            oHash.Add("bgcolor1", "_ay");
            oHash.Add("bgcolor2", "_az");
            oHash.Add("block", "_ba");
            oHash.Add("blocks", "_bb");
            oHash.Add("body", "_bc");
            oHash.Add("body_align", "_bd");
            oHash.Add("body_width", "_be");
            oHash.Add("bold", "_bf");
            oHash.Add("border", "_bg");
            oHash.Add("border_color", "_bh");
            oHash.Add("border_width", "_bi");
            oHash.Add("bottom_corner_label", "_bj");
            oHash.Add("bottom_label", "_bk");
            oHash.Add("bottom_labels", "_bl");
            oHash.Add("button_format", "_bm");
            oHash.Add("byo", "_bn");
            oHash.Add("byo_text", "_bo");
            oHash.Add("c2_mode", "_bp");
            oHash.Add("call_new_designer", "_bq");
            oHash.Add("call_order", "_br");
            oHash.Add("case_sensitive", "_bs");
            oHash.Add("cbc_rating_grid", "_bt");
            oHash.Add("cbc_settings_offset", "_bu");
            oHash.Add("cbc_unique", "_bv");
            oHash.Add("cell_border", "_bw");
            oHash.Add("cell_check_method", "_bx");
            oHash.Add("cell_label", "_by");
            oHash.Add("cell_label_pos", "_bz");
            oHash.Add("cell_text_align", "_ca");
            oHash.Add("cell_text_valign", "_cb");
            oHash.Add("cellpadding", "_cc");
            oHash.Add("checkbox_selected_graphic", "_cd");
            oHash.Add("checkbox_unselected_graphic", "_ce");
            oHash.Add("chk_max", "_cf");
            oHash.Add("chk_min", "_cg");
            oHash.Add("chr_max", "_ch");
            oHash.Add("chr_min", "_ci");
            oHash.Add("closetext", "_cj");
            oHash.Add("code", "_ck");
            oHash.Add("col_settings", "_cl");
            oHash.Add("color", "_cm");
            oHash.Add("color_dir", "_cn");
            oHash.Add("cols", "_co");
            oHash.Add("column_headers_bgcolor", "_cp");
            oHash.Add("common_level_bgcolor", "_cq");
            oHash.Add("common_level_text_color", "_cr");
            oHash.Add("concept_border", "_cs");
            oHash.Add("concept_labels", "_ct");
            oHash.Add("concept_sorting", "_cu");
            oHash.Add("concepts", "_cv");
            oHash.Add("concepts_per_choice_task", "_cw");
            oHash.Add("concepts_per_row", "_cx");
            oHash.Add("concepts_per_screener", "_cy");
            oHash.Add("concepts_per_task", "_cz");
            oHash.Add("cond_price_warning_color", "_da");
            oHash.Add("conditional_atts", "_db");
            oHash.Add("conditional_price", "_dc");
            oHash.Add("conditional_text", "_dd");
            oHash.Add("cons_sum", "_de");
            oHash.Add("constant_sum", "_df");
            oHash.Add("consum", "_dg");
            oHash.Add("container_width", "_dh");
            oHash.Add("corner", "_di");
            oHash.Add("create_design", "_dj");
            oHash.Add("create_time", "_dk");
            oHash.Add("currency_position", "_dl");
            oHash.Add("currency_symbol", "_dm");
            oHash.Add("custom_doc_type", "_dn");
            oHash.Add("custom_style", "_do");
            oHash.Add("data_type", "_dp");
            oHash.Add("decimal", "_dq");
            oHash.Add("decimal_separator", "_dr");
            oHash.Add("default", "_ds");
            oHash.Add("default_text", "_dt");
            oHash.Add("design_bytes", "_du");
            oHash.Add("design_id", "_dv");
            oHash.Add("destination", "_dw");
            oHash.Add("disp_code", "_dx");
            oHash.Add("disqual_question", "_dy");
            oHash.Add("drag_horizontal", "_dz");
            oHash.Add("draggable_height", "_ea");
            oHash.Add("draggable_justification", "_eb");
            oHash.Add("draggable_padding", "_ec");
            oHash.Add("draggable_width", "_ed");
            oHash.Add("driver_list_position", "_ee");
            oHash.Add("dsgn_bytes", "_ef");
            oHash.Add("dual_response_anchor", "_eg");
            oHash.Add("dual_response_none", "_eh");
            oHash.Add("endNum", "_ei");
            oHash.Add("error_messages_format", "_ej");
            oHash.Add("errtxt", "_ek");
            // The same lowercase rule applies: in "exercise_id" the "_" is compared with the "n"
            // of "exercisename" and sorts lower, so it holds "_el". It is still listed after both
            // exerciseName keys, which carry "_em" and "_en".
            oHash.Add("exerciseName_CBCFIX1", "_em");
            oHash.Add("exerciseName_CBCFIX2", "_en");
            oHash.Add("exercise_id", "_el");
            oHash.Add("finished", "_eo");
            oHash.Add("fixed_designs", "_ep");
            oHash.Add("font", "_eq");
            oHash.Add("footer", "_er");
            oHash.Add("format", "_es");
            oHash.Add("formatting", "_et");
            oHash.Add("frequency", "_eu");
            oHash.Add("fullscreen", "_ev");
            oHash.Add("global_head_tag", "_ew");
            oHash.Add("graphical_select", "_ex");
            oHash.Add("graphical_select_height", "_ey");
            oHash.Add("graphical_select_width", "_ez");
            oHash.Add("graphical_submit", "_fa");
            oHash.Add("graphical_submit_height", "_fb");
            oHash.Add("graphical_submit_width", "_fc");
            oHash.Add("grid_footer", "_fd");
            oHash.Add("grid_header", "_fe");
            oHash.Add("group_means", "_ff");
            oHash.Add("handle_color", "_fg");
            oHash.Add("handle_custom_position", "_fh");
            oHash.Add("handle_graphic", "_fi");
            oHash.Add("handle_position", "_fj");
            oHash.Add("has_labels", "_fk");
            oHash.Add("head_tag", "_fl");
            oHash.Add("header", "_fm");
            oHash.Add("header1", "_fn");
            oHash.Add("header2", "_fo");
            oHash.Add("header_text", "_fp");
            oHash.Add("height", "_fq");
            oHash.Add("hide_container", "_fr");
            oHash.Add("hide_rank", "_fs");
            oHash.Add("highlight_color", "_ft");
            oHash.Add("highlight_select", "_fu");
            oHash.Add("html", "_fv");
            oHash.Add("in_progress", "_fw");
            oHash.Add("include_byo_in_tournament", "_fx");
            oHash.Add("indent_width", "_fy");
            oHash.Add("index", "_fz");
            oHash.Add("input_align", "_ga");
            oHash.Add("input_box_label", "_gb");
            oHash.Add("input_height", "_gc");
            oHash.Add("input_label", "_gd");
            oHash.Add("input_width", "_ge");
            oHash.Add("invalid_pass", "_gf");
            oHash.Add("invisible_attributes", "_gg");
            oHash.Add("ip_address", "_gh");
            oHash.Add("italic", "_gi");
            oHash.Add("item_order", "_gj");
            oHash.Add("items", "_gk");
            oHash.Add("items_format", "_gl");
            oHash.Add("items_header", "_gm");
            oHash.Add("items_per_set", "_gn");
            oHash.Add("iteration_count", "_go");
            oHash.Add("javascript_required", "_gp");
            oHash.Add("js_custom", "_gq");
            oHash.Add("label", "_gr");
            oHash.Add("label_position", "_gs");
            oHash.Add("label_separator", "_gt");
            oHash.Add("label_valign", "_gu");
            oHash.Add("label_width", "_gv");
            oHash.Add("labels", "_gw");
            oHash.Add("layout", "_gx");
            oHash.Add("left_input_label", "_gy");
            oHash.Add("left_labels_format", "_gz");
            oHash.Add("left_total_label", "_ha");
            oHash.Add("left_value", "_hb");
            oHash.Add("level", "_hc");
            oHash.Add("level_header", "_hd");
            oHash.Add("level_list", "_he");
            oHash.Add("levels", "_hf");
            oHash.Add("levels_header", "_hg");
            oHash.Add("levels_header_align", "_hh");
            oHash.Add("limit", "_hi");
            oHash.Add("list_name", "_hj");
            oHash.Add("logic", "_hk");
            oHash.Add("logo_graphic", "_hl");
            oHash.Add("loops", "_hm");
            oHash.Add("masked", "_hn");
            oHash.Add("max", "_ho");
            oHash.Add("max_atts", "_hp");
            oHash.Add("max_atts_twiddle", "_hq");
            oHash.Add("max_choice_task_concepts", "_hr");
            oHash.Add("max_design_time", "_hs");
            oHash.Add("max_times_each_item", "_ht");
            oHash.Add("maxdiff_unique", "_hu");
            oHash.Add("merged_rows", "_hv");
            oHash.Add("messages", "_hw");
            oHash.Add("min", "_hx");
            oHash.Add("min_atts_twiddle", "_hy");
            oHash.Add("mirror_list", "_hz");
            oHash.Add("missing", "_ia");
            oHash.Add("missing_text", "_ib");
            oHash.Add("multiline", "_ic");
            oHash.Add("must_have", "_id");
            oHash.Add("na", "_ie");
            oHash.Add("name", "_if");
            oHash.Add("negative_level_price", "_ig");
            oHash.Add("neutral_level_price", "_ih");
            oHash.Add("never_mobile", "_ii");
            oHash.Add("next_graphic", "_ij");
            oHash.Add("next_text", "_ik");
            oHash.Add("no_back", "_il");
            oHash.Add("no_rules_text", "_im");
            oHash.Add("none_above", "_in");
            oHash.Add("none_text", "_io");
            oHash.Add("not_numeric", "_ip");
            oHash.Add("num_calibrations", "_iq");
            oHash.Add("num_concepts", "_ir");
            oHash.Add("num_musthaves", "_is");
            oHash.Add("num_pairs", "_it");
            oHash.Add("num_range", "_iu");
            oHash.Add("num_screeners", "_iv");
            oHash.Add("num_unacceptables", "_iw");
            oHash.Add("number_decimals", "_ix");
            oHash.Add("numopts", "_iy");
            oHash.Add("offset", "_iz");
            oHash.Add("offsets", "_ja");
            oHash.Add("one_click_rank", "_jb");
            oHash.Add("options", "_jc");
            oHash.Add("options_format", "_jd");
            oHash.Add("or_header", "_je");
            oHash.Add("order", "_jf");
            oHash.Add("other", "_jg");
            oHash.Add("overlap", "_jh");
            oHash.Add("page", "_ji");
            oHash.Add("page_align", "_jj");
            oHash.Add("page_bgcolor", "_jk");
            oHash.Add("page_border", "_jl");
            oHash.Add("page_error", "_jm");
            oHash.Add("page_rand", "_jn");
            oHash.Add("page_width", "_jo");
            oHash.Add("pairs_per_stage", "_jp");
            oHash.Add("parent", "_jq");
            oHash.Add("pass_in_data", "_jr");
            oHash.Add("password_closed", "_js");
            oHash.Add("password_keys", "_jt");
            oHash.Add("passwords", "_ju");
            oHash.Add("percent_to_see", "_jv");
            oHash.Add("permit_indeterminate", "_jw");
            oHash.Add("position", "_jx");
            oHash.Add("positive_level_price", "_jy");
            oHash.Add("post_skip", "_jz");
            oHash.Add("pre_skip", "_ka");
            oHash.Add("preference_order", "_kb");
            oHash.Add("previous_button", "_kc");
            oHash.Add("previous_graphic", "_kd");
            oHash.Add("previous_text", "_ke");
            oHash.Add("price", "_kf");
            oHash.Add("price_attribute", "_kg");
            oHash.Add("price_box_width", "_kh");
            oHash.Add("price_header", "_ki");
            oHash.Add("price_header_align", "_kj");
            oHash.Add("price_rule_begin", "_kk");
            oHash.Add("price_rule_text", "_kl");
            oHash.Add("price_variation_above", "_km");
            oHash.Add("price_variation_below", "_kn");
            oHash.Add("prices", "_ko");
            oHash.Add("primary_atts", "_kp");
            oHash.Add("primary_color", "_kq");
            oHash.Add("progress_bar", "_kr");
            oHash.Add("prohibitions", "_ks");
            oHash.Add("prohibitions_error_color", "_kt");
            oHash.Add("quest_align", "_ku");
            oHash.Add("quest_bgcolor", "_kv");
            oHash.Add("quest_footer", "_kw");
            oHash.Add("quest_header1", "_kx");
            oHash.Add("quest_header2", "_ky");
            oHash.Add("quest_question", "_kz");
            oHash.Add("quest_rand", "_la");
            oHash.Add("quest_spacing", "_lb");
            oHash.Add("quest_width", "_lc");
            oHash.Add("questions", "_ld");
            oHash.Add("questions_seen_method", "_le");
            oHash.Add("quota_cells", "_lf");
            oHash.Add("quota_names", "_lg");
            oHash.Add("radio_selected_graphic", "_lh");
            oHash.Add("radio_unselected_graphic", "_li");
            oHash.Add("rand_atts_max", "_lj");
            oHash.Add("rand_atts_min", "_lk");
            oHash.Add("rand_flip_items", "_ll");
            oHash.Add("rand_flip_sides", "_lm");
            oHash.Add("rand_resp_opts", "_ln");
            oHash.Add("random", "_lo");
            oHash.Add("random_range", "_lp");
            oHash.Add("randomize", "_lq");
            oHash.Add("randomize_levels", "_lr");
            oHash.Add("randomize_priors", "_ls");
            oHash.Add("rank_count", "_lt");
            oHash.Add("rank_format", "_lu");
            oHash.Add("rank_unique", "_lv");
            oHash.Add("ranked_container", "_lw");
            oHash.Add("rate", "_lx");
            oHash.Add("redirect_button_text", "_ly");
            oHash.Add("redirect_delay", "_lz");
            oHash.Add("redirect_method", "_ma");
            oHash.Add("redirect_to", "_mb");
            oHash.Add("reject_text", "_mc");
            oHash.Add("relationships", "_md");
            oHash.Add("remove_byo", "_me");
            oHash.Add("remove_importances", "_mf");
            oHash.Add("remove_meta_tags", "_mg");
            oHash.Add("remove_price_column", "_mh");
            oHash.Add("remove_rules", "_mi");
            oHash.Add("repeat_labels", "_mj");
            oHash.Add("replace_att", "_mk");
            oHash.Add("required", "_ml");
            oHash.Add("respondents_define_passwords", "_mm");
            oHash.Add("response_formatting", "_mn");
            oHash.Add("response_items", "_mo");
            oHash.Add("restart_with_cookies", "_mp");
            oHash.Add("right_input_label", "_mq");
            oHash.Add("right_labels_format", "_mr");
            oHash.Add("right_total_label", "_ms");
            oHash.Add("right_value", "_mt");
            oHash.Add("round_to", "_mu");
            oHash.Add("row_settings", "_mv");
            oHash.Add("rows", "_mw");
            oHash.Add("rules_exist_text", "_mx");
            oHash.Add("scale", "_my");
            oHash.Add("scale_header", "_mz");
            oHash.Add("screen_bgcolor", "_na");
            oHash.Add("security_headers", "_nb");
            oHash.Add("selected_best_color", "_nc");
            oHash.Add("selected_color", "_nd");
            oHash.Add("selected_graphic", "_ne");
            oHash.Add("selected_graphic_height", "_nf");
            oHash.Add("selected_graphic_width", "_ng");
            oHash.Add("selected_worst_color", "_nh");
            oHash.Add("sequential_order", "_ni");
            oHash.Add("set", "_nj");
            oHash.Add("set_scores", "_nk");
            oHash.Add("shelf_display", "_nl");
            oHash.Add("shelf_front_color", "_nm");
            oHash.Add("shelf_top_color", "_nn");
            oHash.Add("shift_null_levels", "_no");
            oHash.Add("show_alt_colors", "_np");
            oHash.Add("show_att_labels", "_nq");
            oHash.Add("side_panel_position", "_nr");
            oHash.Add("side_panel_text", "_ns");
            oHash.Add("simple_browser", "_nt");
            oHash.Add("single_concept", "_nu");
            oHash.Add("size", "_nv");
            oHash.Add("skip_to", "_nw");
            oHash.Add("slider_options", "_nx");
            oHash.Add("sort_attributes", "_ny");
            oHash.Add("space_between_concept_rows", "_nz");
            oHash.Add("space_between_concepts", "_oa");
            // Once lowercased, "start_page" ("_ob") sorts before "startnum" ("_oc") because "_" is
            // below "n". Their codes are therefore swapped relative to the listing, where
            // uppercase "N" puts "startNum" first.
            oHash.Add("startNum", "_oc");
            oHash.Add("start_page", "_ob");
            oHash.Add("style", "_od");
            oHash.Add("submit_align", "_oe");
            oHash.Add("survey_paused", "_of");
            oHash.Add("task_align", "_og");
            oHash.Add("task_footer", "_oh");
            oHash.Add("task_header", "_oi");
            oHash.Add("task_left_panel", "_oj");
            oHash.Add("task_order", "_ok");
            oHash.Add("task_right_panel", "_ol");
            oHash.Add("task_width", "_om");
            oHash.Add("tasks", "_on");
            oHash.Add("term_status", "_oo");
            oHash.Add("text", "_op");
            // Three keys share the "text" stem. Lowercased, "text_color" and "text_formatting"
            // sort before "textcolor", so they get "_oq" and "_or", and "textColor" takes "_os".
            // The listing puts "textColor" first because "C" sorts below "_".
            oHash.Add("textColor", "_os");
            oHash.Add("text_color", "_oq");
            oHash.Add("text_formatting", "_or");
            oHash.Add("thousand_separator", "_ot");
            oHash.Add("time", "_ou");
            oHash.Add("time_per_page", "_ov");
            oHash.Add("time_zone", "_ow");
            oHash.Add("title", "_ox");
            oHash.Add("top_corner_label", "_oy");
            oHash.Add("top_label", "_oz");
            oHash.Add("top_labels", "_pa");
            oHash.Add("total_fields", "_pb");
            oHash.Add("total_row_bgcolor", "_pc");
            oHash.Add("total_sets", "_pd");
            oHash.Add("total_text", "_pe");
            oHash.Add("totals_box_align", "_pf");
            oHash.Add("totals_label", "_pg");
            oHash.Add("traditional_none", "_ph");
            oHash.Add("transitional_text", "_pi");
            oHash.Add("type", "_pj");
            oHash.Add("underline", "_pk");
            oHash.Add("unranked_opacity", "_pl");
            oHash.Add("unsupported_browser", "_pm");
            oHash.Add("unused_container", "_pn");
            oHash.Add("use_best_worst_graphics", "_po");
            oHash.Add("use_security_headers_in_localhost", "_pp");
            oHash.Add("use_selected_graphic", "_pq");
            oHash.Add("user_agent", "_pr");
            oHash.Add("valign", "_ps");
            oHash.Add("value", "_pt");
            oHash.Add("var_dir", "_pu");
            oHash.Add("variables", "_pv");
            oHash.Add("wholereq", "_pw");
            oHash.Add("width", "_px");
            oHash.Add("winner_text", "_py");
            oHash.Add("worst_bgcolor", "_pz");
            oHash.Add("worst_header", "_qa");
            oHash.Add("worst_label", "_qb");
            oHash.Add("worst_selected_graphic", "_qc");
            oHash.Add("would_buy_text", "_qd");
            oHash.Add("would_not_buy_text", "_qe");
            // This last entry holds "_qf", the highest code in the table. Add checks only keys,
            // never values, so a new entry that reused a code would be stored without error and
            // two keys would silently share one value. A key added later needs a code not used
            // above; the next one in the counting is "_qg".
            oHash.Add("zero_level_atts", "_qf");
        }
    }
}
